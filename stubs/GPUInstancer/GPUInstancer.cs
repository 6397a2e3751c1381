// Stand-in for GPU Instancer (instanced tree and detail rendering): the managers keep the camera they follow.
// Nothing is rendered.
using UnityEngine;

namespace GPUInstancer
{
    public abstract class GPUInstancerManager : MonoBehaviour
    {
        Camera followedCamera;
        public void SetCamera(Camera camera) => followedCamera = camera;
        /// <summary>Prepares the culling data of the camera for rendering; nothing is rendered here.</summary>
        public void InitializeCameraData() { }
    }

    public class GPUInstancerTreeManager : GPUInstancerManager { }
    public class GPUInstancerDetailManager : GPUInstancerManager { }
}
