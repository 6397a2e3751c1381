// Stand-in for the Unity engine's Animator: parameters, layer weights and played states are kept as the code sets
// them. No controller asset is loaded, so there are no clips, layers, tags or bones, and nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum HumanBodyBones { LeftHand = 17, RightHand = 18 }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<int, int> layerStates = new Dictionary<int, int>();

        public RuntimeAnimatorController runtimeAnimatorController { get; }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        /// <summary>A trigger is a bool that stays set until reset (no state machine consumes it).</summary>
        public void SetTrigger(string name) => bools[name] = true;
        public void ResetTrigger(string name) => bools[name] = false;

        /// <summary>The layer weight last set (the base layer weighs 1, others 0 until set).</summary>
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f;
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        /// <summary>Without a controller there are no named layers.</summary>
        public int GetLayerIndex(string layerName) => -1;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => layerStates[layer < 0 ? 0 : layer] = StringToHash(stateName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { shortNameHash = layerStates.TryGetValue(layerIndex, out var h) ? h : 0 };
        /// <summary>Without a controller no clip plays.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        /// <summary>Without a humanoid avatar no bone is mapped.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => null;

        /// <summary>Resets the animator: parameters, layer weights and states go back to their defaults.</summary>
        public void Rebind() { bools.Clear(); floats.Clear(); ints.Clear(); layerWeights.Clear(); layerStates.Clear(); }
        public void StartPlayback() { }
        public void StopPlayback() { }

        /// <summary>The engine's name hash: CRC-32 of the name.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }
    }

    public partial struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
        /// <summary>Tags come from the controller asset; without one no state has a tag.</summary>
        public bool IsTag(string tag) => false;
    }

    public partial struct AnimatorClipInfo
    {
        public AnimationClip clip { get; }
    }

    public partial class AnimationClip : Object { }
    public partial class RuntimeAnimatorController : Object { }
    public partial class Avatar : Object { }
}
