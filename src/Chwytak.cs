/*
 * While a fish fight is active, writes the fighting fish's converted weight to a text mesh each
 * physics step.
 */
using UnityEngine;
using UFS2.Gameplay;

public class Chwytak : MonoBehaviour
{
    #region References
    public Rigidbody fishJoint;
    public TextMesh displayText;
    #endregion

    #region Values
    [HideInInspector]
    public FishEntity currentFish;
    #endregion

    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if(FishEntity.CurrentFishInFight)
        {
            // PingPong adds an offset that rises from 0 to 0.1 over half a second and falls back,
            // so the displayed weight drifts. For example, a weight of 2.0 cycles between 2.0 and
            // 2.1.
            displayText.text = GameManager.Instance.ConvertWeight(FishEntity.CurrentFishInFight.Weight +
                Mathf.PingPong(Time.time * .2f, .1f));
        }
    }


    #region SETUP
    public void Setup(Transform fish, Transform hand)
    {
    }
    #endregion
}
