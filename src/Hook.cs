using UnityEngine;

/// <summary>
/// Hook body that hangs from the line by a hinge joint. It hides its meshes while a fish is held
/// and resets the cast when the terrain probe finds nothing below it.
/// </summary>
public class Hook : MonoBehaviour
{
    #region Unity API

    //Przywołanie komponentów i wstępne zmienne
    private bool isRendererEnabled = true;
    public int hookID = -1;

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();

        //Pobranie komponentu wody
        waterDisplacementObject = GetComponent<WaterDisplacementObject>();
    }

    //W klasie Update sprawdzane są elementy by ustawić poprawne działania wędki pod wodę
    //Sprawdzane jest również kolizja ze skałami, by nie nakładało się ani nie podczepiało troków itd...
    void Update()
    {
        // This runs before the renderer toggle on every frame, so a cast reset can still be
        // requested while a fish is held.
        CheckIsCorrectTerreinPosition();
        if (takeFish)
        {
            // The isRendererEnabled flag means the child renderers are only walked when the state
            // changes, not on every frame.
            if (isRendererEnabled)
                EnableDisableMeshRenderers(false);
        }
        else
        {
            if (!isRendererEnabled)
                EnableDisableMeshRenderers(true);
        }

    }

    //Metoda sprawdzania, czy nie doszło do kolizji z wodą
    //Powoduje to zresetowanie zarzutu
    private void CheckIsCorrectTerreinPosition()
    {
        // deepProbe.x stays 0 when the downward terrain ray hits nothing, and z is the surface
        // height found above. Water above with no terrain below ends the cast.
        if (waterDisplacementObject.deepProbe.z > 0 && waterDisplacementObject.deepProbe.x == 0)
            ScriptsHandler.Instance.m_PlayerMain.ResetCast();
    }


    #endregion

    #region Linkowanie wędziska

    //Metoda linkowania wedziska do memorable obiektu
    public void Link(Rigidbody connector)
    {
        //Jeżeli jest linunm jednosegmentowy - return;
        if (connector.transform.parent.GetComponent<LineHandler>().lineType == LineHandler.LineType.OneSegment)
            return;

        //Pobingnięcie lokalenia wedziska
        currentFishingLine = connector.transform.parent.GetComponent<LineHandler>().currentRodFishingLineComponent;
        //Zabeczenie zapętelenia (bug)
        if (currentFishingLine.hook != this)
            return;
        //Przypisanie wędziska do danego obiektu
        currentFishingLine.hook = this;
        //Podstawienie zmiennej odpowiedzialna za przypięcie obiektu
        linkConnectorUp = connector;
        //Ustawnienie lokacji na wysokości punktu pripinającego 
        transform.position = linkConnectorUp.position;
        //Przypięcie obiektu
        hingeJointUp.connectedBody = linkConnectorUp;
        //Wyłączenie uchwytu punktu przypinającego - efekt wizualny
        linkConnectorUp.GetComponent<MeshRenderer>().enabled = false;
    }

    #endregion

    #region Helping Methods

    //Metoda odpowiedzialna za włączenie lub wyłączenie meshu hooków
    private void EnableDisableMeshRenderers(bool value)
    {
        // Renderers are fetched on each toggle, so active meshes attached under the hook after
        // Start are switched too.
        MeshRenderer[] children = gameObject.GetComponentsInChildren<MeshRenderer>();
        SkinnedMeshRenderer[] skinnedMeshRenderer = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(MeshRenderer children_ in children)
        {
            children_.enabled = value;
        }
        foreach(SkinnedMeshRenderer children_ in skinnedMeshRenderer)
        {
            children_.enabled = value;
        }
        isRendererEnabled = value;
    }

    #endregion   

    #region References

    [HideInInspector]
    public Rigidbody linkConnectorUp;

    public HingeJoint hingeJointUp;

    public Transform baitContainer;

    public Transform fishPoint;

    [HideInInspector]
    public FishStats takeFish;

    [HideInInspector]
    public GameObject currentBait;

    [HideInInspector]
    public FishingLine currentFishingLine;

    [HideInInspector]
    public new Rigidbody rigidbody;

    [HideInInspector]
    public WaterDisplacementObject waterDisplacementObject;

    #endregion
}
