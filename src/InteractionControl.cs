/*
 * Drives the player's hand and head IK each frame on top of the FinalIK InteractionSystem,
 * FullBodyBipedIK and LookAtIK found on this object in Start. FixedUpdate casts a short ray from
 * the mouse to show the info panel and to start right-hand pick-ups of "Rod" or "Stojak" objects.
 * Update then moves the first-person camera, aims the head, blends the right-hand effector and
 * finally runs LeftHandController. The left hand follows the leftHandPoster state, which the
 * public Start/Stop methods set; the InteractionSystem callbacks subscribed in Start update the
 * LeftHandInteractionWith flags and the player's currentRightHandObject. The other methods rely on
 * the components cached in Start.
 */
using UnityEngine;

using RootMotion.FinalIK;

public class InteractionControl : MonoBehaviour
{

    InteractionSystem interactionSystem;
    FullBodyBipedIK fullBodyBipedIK;

    /// <summary>
    /// Transform of PlayerMain's camera, which Update moves between the head point and its rest
    /// position.
    /// </summary>
    Transform fps_Camera;


    public Transform rightHandPointer;
    public Transform leftHandPointer;

    public Transform headTransform;
    public Transform headCameraPointTransform;

    /// <summary>
    /// Requested left-hand pose, read by LeftHandController on every Update.
    /// </summary>
    public LeftHandPoster leftHandPoster;
    public InteractionObject LeftHandFish;
    public InteractionObject LeftHandPodbierak;
    public InteractionObject LeftHandChwytak;
    /// <summary>
    /// Set true by OnInteractionPause when the reel interaction pauses, and false again on resume.
    /// </summary>
    public bool LeftHandInteractionWithReel = false;
    /// <summary>
    /// While true, Update also keeps the first-person camera pinned to the head point.
    /// </summary>
    public bool LeftHandInteractionWithPodbierak = false;
    public bool LeftHandInteractionWithChwytak = false;

    public enum LeftHandPoster
    {
        None,
        Reel,
        HandFish,
        HandPodbierak,
        HandChwytak
    }

    private Vector3 positionStartCameraOfHead;
    /// <summary>
    /// Camera local position captured in Start, the rest position Update eases back to.
    /// </summary>
    private Vector3 positionStartCamera;

    private Vector3 positionStartLookingHead;

    LookAtIK _lookAtIK;

    PlayerMain _playerMain;

    void Start()
    {
        fullBodyBipedIK = GetComponent<FullBodyBipedIK>();
        fps_Camera = gameObject.transform.GetComponent<PlayerMain>().m_Camera.transform;
        interactionSystem = gameObject.transform.GetComponent<InteractionSystem>();

        _lookAtIK = gameObject.transform.GetComponent<LookAtIK>();
        _playerMain = gameObject.transform.GetComponent<PlayerMain>();

        positionStartCameraOfHead = fps_Camera.position - headTransform.position;
        // Captured before Update moves the camera, so it holds the untouched offset.
        positionStartCamera = fps_Camera.localPosition;

        // Routes InteractionSystem events to the handlers at the end of this class.
        interactionSystem.OnInteractionPickUp += OnInteractionPickUp;
        interactionSystem.OnInteractionStop += OnInteractionStop;
        interactionSystem.OnInteractionPause += OnInteractionPause;
        interactionSystem.OnInteractionResume += OnInteractionResume;
    }

    /// <summary>
    /// Targets the right-hand weights ramp to while an object is held; at a step of Time.deltaTime
    /// per frame, ramping from 0 to 0.9 takes about 0.9 seconds.
    /// </summary>
    private float rHandPositionWeight = 0.9f;
    private float rHandRotationWeight = 0.9f;

    /// <summary>
    /// The pointer raycast and pick-up check run once per physics step.
    /// </summary>
    void FixedUpdate()
    {
        CheckRightHandInteractionRaycast();
    }


    void Update()
    {
        if (ScriptsHandler.Instance.m_PlayerMain.m_CameraTypeView == PlayerMain.CameraTypeView.FirstPerson)
        {
            var clipinfo = ScriptsHandler.Instance.m_PlayerMain.animator.GetCurrentAnimatorClipInfo(0);
            Debug.Log(_playerMain.m_Jumping);
            // && binds tighter than ||, so running only counts when no rod is held; clipinfo[0]
            // expects at least one clip playing on layer 0.
            if (interactionSystem.IsInInteraction(FullBodyBipedEffector.RightHand) || _playerMain.m_Jumping || clipinfo[0].clip.name == "RunFwdLoop" || InputManager.isRunning && !ScriptsHandler.Instance.m_PlayerMain.currentRod || LeftHandInteractionWithPodbierak)
            {
                // Moves at up to 5 units per second in world space, about 0.083 units per frame at
                // 60 fps.
                fps_Camera.position = Vector3.MoveTowards(fps_Camera.position, headCameraPointTransform.position, Time.deltaTime * 5);
                Debug.Log("dasfdsf");
            }

            else
            {
                // Returns in local space at 2 units per second, slower than the approach above.
                fps_Camera.localPosition = Vector3.MoveTowards(fps_Camera.localPosition, positionStartCamera, Time.deltaTime * 2);
            }
        }
        
        // While the right hand interacts, the head looks at the right-hand effector target with
        // weight 0.7.
        if (interactionSystem.IsInInteraction(FullBodyBipedEffector.RightHand))
        {
            _lookAtIK.solver.target = fullBodyBipedIK.solver.rightHandEffector.target;
            _lookAtIK.solver.SetLookAtWeight(0.7f);
        }

        else
        {
            // With a rod, the head looks at the hooked fish if there is one, otherwise at the line
            // end; if EndLineRigidbody_1 is null, the target and weight from earlier frames stay
            // unchanged.
            if (_playerMain.currentRod != null)
            {
                if (_playerMain.currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1 != null)
                {
                    if (_playerMain.currentRod.fishingLine.fishObject == false)
                    {
                        _lookAtIK.solver.target = _playerMain.currentRod.fishingLine.currentLineHandler.EndLineRigidbody_1.transform;
                    }

                    else
                    {
                        _lookAtIK.solver.target = _playerMain.currentRod.fishingLine.fishObject.transform;
                    }
                 
                    _lookAtIK.solver.SetLookAtWeight(0.9f);
                }
                
            }

            else
            {
                _lookAtIK.solver.target = null;
                _lookAtIK.solver.SetLookAtWeight(0);
            }
           
        }

    
        

        // A free right hand is pinned to rightHandPointer, and each weight moves by at most
        // Time.deltaTime per frame toward 0.9 when an object is held, or toward 0 when nothing is.
        if (!interactionSystem.IsInInteraction(FullBodyBipedEffector.RightHand))
        {
            fullBodyBipedIK.solver.rightHandEffector.target = rightHandPointer;

            if (ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject)
            {
                fullBodyBipedIK.solver.SetEffectorWeights(FullBodyBipedEffector.RightHand, Mathf.MoveTowards(fullBodyBipedIK.solver.rightHandEffector.positionWeight, rHandPositionWeight, Time.deltaTime), Mathf.MoveTowards(fullBodyBipedIK.solver.rightHandEffector.rotationWeight, rHandRotationWeight, Time.deltaTime));
            }
            else
            {
                fullBodyBipedIK.solver.SetEffectorWeights(FullBodyBipedEffector.RightHand, Mathf.MoveTowards(fullBodyBipedIK.solver.rightHandEffector.positionWeight, 0, Time.deltaTime), Mathf.MoveTowards(fullBodyBipedIK.solver.rightHandEffector.rotationWeight, 0, Time.deltaTime));
            }

        }

        else
        {
            // The target is cleared during an interaction so the InteractionSystem alone drives
            // the hand.
            fullBodyBipedIK.solver.rightHandEffector.target = null;
        }

        LeftHandController();

    }



    /// <summary>
    /// Each Hand state starts its InteractionObject only while the left hand is neither paused nor
    /// interacting, so it starts once and returns early on later frames. None acts only on a paused
    /// left hand: it resumes the interaction and zeroes the effector. Reel does nothing here,
    /// because the StartReel methods start that interaction themselves.
    /// </summary>
    void LeftHandController()
    {
        switch (leftHandPoster)
        {
            case LeftHandPoster.None:
                if (!interactionSystem.IsPaused(FullBodyBipedEffector.LeftHand))
                    return;

                interactionSystem.ResumeInteraction(FullBodyBipedEffector.LeftHand);
                fullBodyBipedIK.solver.leftHandEffector.target = null;
                fullBodyBipedIK.solver.SetEffectorWeights(FullBodyBipedEffector.LeftHand, 0, 0);
                break;
            case LeftHandPoster.HandFish:
                if (interactionSystem.IsPaused(FullBodyBipedEffector.LeftHand))
                    return;

                if (interactionSystem.IsInInteraction(FullBodyBipedEffector.LeftHand))
                    return;

                // The false argument asks FinalIK not to interrupt a running interaction; the
                // guards above already rule one out.
                interactionSystem.StartInteraction(FullBodyBipedEffector.LeftHand, LeftHandFish, false);
                fullBodyBipedIK.solver.leftHandEffector.target = leftHandPointer;
                // Full position weight with 0.1 rotation weight places the hand at leftHandPointer
                // while it mostly keeps its animated rotation.
                fullBodyBipedIK.solver.SetEffectorWeights(FullBodyBipedEffector.LeftHand, 1f, 0.1f);
                break;
            case LeftHandPoster.HandPodbierak:
                if (interactionSystem.IsPaused(FullBodyBipedEffector.LeftHand))
                    return;

                if (interactionSystem.IsInInteraction(FullBodyBipedEffector.LeftHand))
                    return;

                interactionSystem.StartInteraction(FullBodyBipedEffector.LeftHand, LeftHandPodbierak, false);
                fullBodyBipedIK.solver.leftHandEffector.target = leftHandPointer;
                fullBodyBipedIK.solver.SetEffectorWeights(FullBodyBipedEffector.LeftHand, 1f, 0.1f);
                break;
            case LeftHandPoster.HandChwytak:
                if (interactionSystem.IsPaused(FullBodyBipedEffector.LeftHand))
                    return;

                if (interactionSystem.IsInInteraction(FullBodyBipedEffector.LeftHand))
                    return;

                interactionSystem.StartInteraction(FullBodyBipedEffector.LeftHand, LeftHandChwytak, false);
                fullBodyBipedIK.solver.leftHandEffector.target = leftHandPointer;
                fullBodyBipedIK.solver.SetEffectorWeights(FullBodyBipedEffector.LeftHand, 1f, 0.1f);
                break;
            case LeftHandPoster.Reel:
                break;
        }


    }




    /// <summary>
    /// Skipped when the first-person camera object is inactive or there is no main camera. The ray
    /// is 1 unit long and only hits colliders on the "Player" layer.
    /// </summary>
    void CheckRightHandInteractionRaycast()
    {
        if (!fps_Camera.gameObject.activeSelf)
            return;

        if (!Camera.main)
            return;

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float rayDistance = 1f;
        LayerMask playerLayer = LayerMask.GetMask("Player");

        if (Physics.Raycast(ray, out hit, rayDistance, playerLayer))
        {
            Transform obiekt = hit.transform;
            // The panel is shown for any hit and hidden again below if the tag is neither "Rod"
            // nor "Stojak".
            ScriptsHandler.Instance.m_CanvasManager.ShowHideCanvasInfoInteractionPanel(obiekt, true);

            if (obiekt.tag == "Rod")
            {
                if (InputManager.isGetUpRod)
                {
                    InteractionObject interactionObject = obiekt.GetComponent<InteractionObject>();

                        if (interactionObject != null)
                        {
                            // A rod is picked up only when none is held. The right effector
                            // weights are set to 0.6 just before the interaction starts.
                            if (ScriptsHandler.Instance.m_PlayerMain.currentRod == null)
                            {
                                fullBodyBipedIK.solver.SetEffectorWeights(FullBodyBipedEffector.RightHand, 0.6f, 0.6f);
                                interactionSystem.StartInteraction(FullBodyBipedEffector.RightHand, interactionObject, false);
                            }
                        }


                }

            }

            else if(obiekt.tag == "Stojak")
            {
                if (InputManager.isGetUpRod)
                {
                    InteractionObject interactionObject = obiekt.GetComponent<InteractionObject>();

                    if (interactionObject != null)
                    {
                        // A "Stojak" interaction needs a held rod, and it first asks the left hand
                        // to leave the reel.
                        if (ScriptsHandler.Instance.m_PlayerMain.currentRod != null)
                        {
                            StopReelInteractionWithLeftHand();
                            fullBodyBipedIK.solver.SetEffectorWeights(FullBodyBipedEffector.RightHand, 0.6f, 0.6f);
                            interactionSystem.StartInteraction(FullBodyBipedEffector.RightHand, interactionObject, false);
                        }
                    }



                }
            }

            else
            {
                ScriptsHandler.Instance.m_CanvasManager.ShowHideCanvasInfoInteractionPanel(null, false);
            }
        }
            

            else
            {
                ScriptsHandler.Instance.m_CanvasManager.ShowHideCanvasInfoInteractionPanel(null, false);
            }

    }
    /// <summary>
    /// Requires an object in the right hand and a free left hand. It starts the rod's reel-unlock
    /// interaction only if the rod provides one, but unlocks the reel and sets the Reel state
    /// either way.
    /// </summary>
    public void StartReelUnlockInteractionWithLeftHand()
    {
        if (ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject == null)
            return;

        if (interactionSystem.IsInInteraction(FullBodyBipedEffector.LeftHand))
            return;

        if (ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject.GetComponent<Rod>().GetReelUnlockInteraction() != null)
        {
            interactionSystem.StartInteraction(FullBodyBipedEffector.LeftHand, ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject.GetComponent<Rod>().GetReelUnlockInteraction(), false);
        }

        ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject.GetComponent<Rod>().fishingLine.reel.UnlockKablag(true);
        leftHandPoster = LeftHandPoster.Reel;
    }

    /// <summary>
    /// Same guards as the unlock variant, without unlocking the reel.
    /// </summary>
    public void StartReelInteractionWithLeftHand()
    {
        if (ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject == null)
            return;

        if (interactionSystem.IsInInteraction(FullBodyBipedEffector.LeftHand))
            return;

        if (ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject.GetComponent<Rod>().GetReelInteraction() != null)
        {
            interactionSystem.StartInteraction(FullBodyBipedEffector.LeftHand, ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject.GetComponent<Rod>().GetReelInteraction(), false);
        }

        leftHandPoster = LeftHandPoster.Reel;
    }

    /// <summary>
    /// Only switches to None while the reel interaction is paused; the next LeftHandController call
    /// then resumes it and zeroes the left effector.
    /// </summary>
    public void StopReelInteractionWithLeftHand()
    {
        if(LeftHandInteractionWithReel)
            leftHandPoster = LeftHandPoster.None;
    }


    /// <summary>
    /// Stops the left-hand interaction immediately instead of waiting for LeftHandController, then
    /// resets the effector, state and flag.
    /// </summary>
    public void StopPodbierakInteractionWithLeftHand()
    {
        interactionSystem.StopInteraction(FullBodyBipedEffector.LeftHand);
        fullBodyBipedIK.solver.leftHandEffector.target = null;
        fullBodyBipedIK.solver.SetEffectorWeights(FullBodyBipedEffector.LeftHand, 0, 0);

        leftHandPoster = LeftHandPoster.None;
        LeftHandInteractionWithPodbierak = false;
    }

    public void StopChwytakInteractionWithLeftHand()
    {
        interactionSystem.StopInteraction(FullBodyBipedEffector.LeftHand);
        fullBodyBipedIK.solver.leftHandEffector.target = null;
        fullBodyBipedIK.solver.SetEffectorWeights(FullBodyBipedEffector.LeftHand, 0, 0);

        leftHandPoster = LeftHandPoster.None;
        LeftHandInteractionWithChwytak = false;
    }
    /// <summary>
    /// Only a right-hand pick-up of a "Rod"-tagged object is recorded as currentRightHandObject,
    /// which the reel methods and the right-hand weight ramp depend on.
    /// </summary>
    private void OnInteractionPickUp(FullBodyBipedEffector effectorType, InteractionObject interactionObject)
    {

        if (effectorType == FullBodyBipedEffector.RightHand)
        {
            if (interactionObject.tag == "Rod")
            {
                ScriptsHandler.Instance.m_PlayerMain.currentRightHandObject = interactionObject.gameObject;
            }

        }
    }

    private void OnInteractionStop(FullBodyBipedEffector effectorType, InteractionObject interactionObject)
    {

    }

    /// <summary>
    /// Resuming a "Reel"-tagged left-hand interaction clears the reel flag that
    /// StopReelInteractionWithLeftHand checks.
    /// </summary>
    private void OnInteractionResume(FullBodyBipedEffector effectorType, InteractionObject interactionObject)
    {
        if(effectorType == FullBodyBipedEffector.LeftHand)
        {
            if(interactionObject.tag == "Reel")
            {
                LeftHandInteractionWithReel = false;
            }
        }
    }

    /// <summary>
    /// Left-hand pauses set flags: the reel is matched by tag, while "PodbierakHand" and
    /// "ChwytakHand" are matched by object name and also call the matching PlayerMain Create method
    /// with false.
    /// </summary>
    private void OnInteractionPause(FullBodyBipedEffector effectorType, InteractionObject interactionObject)
    {
       

        if (effectorType == FullBodyBipedEffector.LeftHand)
        {
            if (interactionObject.tag == "Reel")
            {
                LeftHandInteractionWithReel = true;
            }

        }

        if (effectorType == FullBodyBipedEffector.LeftHand)
        {
            if (interactionObject.name == "PodbierakHand")
            {
                ScriptsHandler.Instance.m_PlayerMain.CreatePodbierak(false);
                LeftHandInteractionWithPodbierak = true;
            }

        }

        if (effectorType == FullBodyBipedEffector.LeftHand)
        {
            if (interactionObject.name == "ChwytakHand")
            {
                ScriptsHandler.Instance.m_PlayerMain.CreateChwytak(false);
                LeftHandInteractionWithChwytak = true;
            }

        }
    }
}
