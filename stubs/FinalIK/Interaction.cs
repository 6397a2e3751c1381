// Stand-in for Final IK's interaction system (RootMotion.FinalIK): which object each effector interacts with and
// whether it is paused. No interaction is animated, so none reaches a pick-up or pause event of its own.
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class InteractionObject : MonoBehaviour { }

    public class InteractionSystem : MonoBehaviour
    {
        public delegate void InteractionDelegate(FullBodyBipedEffector effectorType, InteractionObject interactionObject);

        public InteractionDelegate OnInteractionPickUp, OnInteractionPause, OnInteractionResume, OnInteractionStop;

        readonly Dictionary<FullBodyBipedEffector, InteractionObject> current = new Dictionary<FullBodyBipedEffector, InteractionObject>();
        readonly HashSet<FullBodyBipedEffector> paused = new HashSet<FullBodyBipedEffector>();

        public bool IsInInteraction(FullBodyBipedEffector effectorType) => current.ContainsKey(effectorType);
        public bool IsPaused(FullBodyBipedEffector effectorType) => paused.Contains(effectorType);

        /// <summary>Starts the interaction; one already running on the effector is kept unless interrupt is set.</summary>
        public bool StartInteraction(FullBodyBipedEffector effectorType, InteractionObject interactionObject, bool interrupt)
        {
            if (interactionObject == null || (!interrupt && IsInInteraction(effectorType))) return false;
            current[effectorType] = interactionObject;
            paused.Remove(effectorType);
            return true;
        }

        public bool StopInteraction(FullBodyBipedEffector effectorType)
        {
            if (!current.TryGetValue(effectorType, out var interactionObject)) return false;
            current.Remove(effectorType);
            paused.Remove(effectorType);
            OnInteractionStop?.Invoke(effectorType, interactionObject);
            return true;
        }

        public bool ResumeInteraction(FullBodyBipedEffector effectorType)
        {
            if (!paused.Remove(effectorType)) return false;
            OnInteractionResume?.Invoke(effectorType, current[effectorType]);
            return true;
        }
    }
}
