/*
 * Shows a species' fish model inside FishModelContainer. It fetches the model for weight 2,
 * disables its behaviour, ragdoll, physics and IK, resets its transform, scales it to 0.2 and
 * moves its renderer onto the 3dView layer. It then instantiates a copy under the container.
 */
using UnityEngine;
using UnityEngine.UI;
public class FishpediaContentItem : MonoBehaviour
{
    public Text fishNameText;
    public Text DescriptionText;
    [SerializeField]
    private Transform FishModelContainer;

    public void Show3D(GameManager.FishSpecies fishSpecies)
    {
        GameObject model = GameManager.Instance.gameFish[(int)fishSpecies].GetFishModel(2f);
        model.GetComponent<FFish>().enabled = false;
        model.GetComponent<FFishRagDoll>().enabled = false;
        model.GetComponent<Rigidbody>().isKinematic = true;
        model.GetComponent<RootMotion.FinalIK.CCDIK>().enabled = false;
        // The Quaternion constructor takes raw x, y, z, w components, not Euler angles, so -90
        // here is a component value, not degrees.
        model.transform.rotation = new Quaternion(0f, -90f, 0, 0);
        model.transform.localPosition = new Vector3(0f, 0f, 0f);
        model.transform.localScale = Vector3.one * 0.2f;
       
        model.GetComponent<FFish>().m_Renderer.gameObject.layer = LayerMask.NameToLayer("3dView");
        string fishName = GameManager.Instance.gameFish[(int)fishSpecies].GetFishName();
        
        // The copy placed in the container keeps the disabled components, transform and layer set
        // above.
        GameObject fishModel = Instantiate(model, FishModelContainer).gameObject;
        fishModel.GetComponent<ItemsViewer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
}
