// Stand-in for Azure[Sky] (sky and time of day): the time controller's time of day, kept as hours on its timeline.
using UnityEngine;

namespace UnityEngine.AzureSky
{
    public class AzureTimeController : MonoBehaviour
    {
        /// <summary>The time of day in hours (6.5 is 06:30).</summary>
        [SerializeField] float m_timeline = 6f;

        /// <summary>The time of day as (hour, minute).</summary>
        public Vector2 GetTimeOfDay()
        {
            float hour = Mathf.Floor(m_timeline);
            return new Vector2(hour, Mathf.Floor((m_timeline - hour) * 60f));
        }
    }
}
