/*
 * Gives a bait a trigger sphere on the bait layer and turns that trigger off once a fish locks
 * onto this bait. CheckBaitEfficacy runs the take check: it returns true at once inside a
 * tutorial, otherwise it looks up the bait's data by gameID and any attraction skill bonus.
 */
using UFS2.Definitions;
using UFS2.Gameplay;
using UnityEngine;

public class FBait : MonoBehaviour
{
    [HideInInspector] public int gameID = -1;
    float takeRange = 5;
    SphereCollider sphereColl;

    // Конфигурируемый присоединенный компонент
    ConfigurableJoint _CfgJoint = null;
    public ConfigurableJoint CfgJoint { get { return _CfgJoint; } private set { _CfgJoint = value; } }

    // Жесткое тело
    Rigidbody _Rigidbody = null;
    public Rigidbody Rigidbody { get { return _Rigidbody; } private set { _Rigidbody = value; } }

    private void Start()
    {
        // The trigger radius is takeRange as it stands at Start, which is 5.
        sphereColl = gameObject.AddComponent<SphereCollider>();
        sphereColl.enabled = true;
        sphereColl.radius = takeRange;
        sphereColl.isTrigger = true;
        gameObject.layer = LayerMask.NameToLayer(Layers.BaitLure);
        CfgJoint = GetComponent<ConfigurableJoint>();
        Rigidbody = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        // OnBaitLock is static and fires for every bait, so the handler filters by transform;
        // unsubscribing in OnDisable stops a disabled bait from reacting.
        FishEntity.OnBaitLock += _OnBaitLock_FishEntity;
    }

    private void OnDisable()
    {
        FishEntity.OnBaitLock -= _OnBaitLock_FishEntity;
    }
    void _OnBaitLock_FishEntity(Transform target)
    {
        if (target != transform)
            return;
        sphereColl.enabled = false;
    }

    public bool CheckBaitEfficacy(float distanceToFish)
    {
        if (TutorialManager.Instance)
            return true;

        float efficacyBonus = 0;
        // The index returned for gameID is used directly into gameBaits, so the player's item list
        // and gameBaits must line up.
        int index = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Bait, gameID);
        var efficacyBase = GameManager.Instance.gameBaits[index].efficacyBase;

        // The 10% skill is checked first, so it wins when the player has both skills.
        if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Skills.attractive_player_10p))
            efficacyBonus = 0.1f;
        else if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Skills.attractive_player_5p))
            efficacyBonus = 0.05f;

        var currentEfficacy = 100f;
        // With currentEfficacy at 100 this gives 1 + 50 = 51; with the 10% skill the logged range
        // is 51 + 5.1 = 56.1.
        takeRange = 1 + currentEfficacy * 0.5f;

        int randomEfficacy = Random.Range(0, 1);

        Debug.Log("Bait efficacy range: " + (takeRange + takeRange * efficacyBonus).ToString()
    + " Bait current efficacy < rand: " + currentEfficacy.ToString() + "/" + randomEfficacy.ToString());

        if (randomEfficacy > currentEfficacy)
        {
            Debug.Log("Bait efficacy is too low");
            return false;
        }
        else return true;
    }
}
