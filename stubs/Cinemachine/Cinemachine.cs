// Stand-in for Cinemachine (camera director): virtual cameras keep their priority, lens and follow target; the brain
// makes the highest-priority live virtual camera the active one and raises its activation event. Nothing moves a camera.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        GameObject VirtualCameraGameObject { get; }
    }

    [Serializable]
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineVirtualCamera : MonoBehaviour, ICinemachineCamera
    {
        public int m_Priority = 10;
        public LensSettings m_Lens = new LensSettings { FieldOfView = 60f };
        public Transform Follow { get; set; }
        public GameObject VirtualCameraGameObject => gameObject;
        /// <summary>When it last became live: the latest wins a tie of priorities.</summary>
        internal int activatedFrame;
        void OnEnable() => activatedFrame = Time.frameCount;
    }

    public class CinemachineBrain : MonoBehaviour
    {
        [Serializable] public class VcamActivatedEvent : UnityEvent<ICinemachineCamera, ICinemachineCamera> { }

        public VcamActivatedEvent m_CameraActivatedEvent = new VcamActivatedEvent();
        public ICinemachineCamera ActiveVirtualCamera { get; private set; }

        void LateUpdate()
        {
            var best = FindObjectsOfType<CinemachineVirtualCamera>()
                .OrderByDescending(v => v.m_Priority).ThenByDescending(v => v.activatedFrame).FirstOrDefault();
            if (best == null || ReferenceEquals(best, ActiveVirtualCamera)) return;
            var previous = ActiveVirtualCamera;
            ActiveVirtualCamera = best;
            m_CameraActivatedEvent.Invoke(best, previous);
        }
    }
}
