// Stand-in for the engine's Standard Assets: the blur image effect (nothing is drawn) and the timed destructor.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    /// <summary>Destroys its object after a time out.</summary>
    public class TimedObjectDestructor : MonoBehaviour
    {
        [SerializeField] private float m_TimeOut = 1.0f;
        [SerializeField] private bool m_DetachChildren = false;

        private void Awake() => Invoke("DestroyNow", m_TimeOut);

        private void DestroyNow()
        {
            if (m_DetachChildren) transform.DetachChildren();
            Destroy(gameObject);
        }
    }
}
