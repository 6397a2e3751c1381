// Stand-in for the Unity engine's Animator: parameters, layer weights and played states are kept as the code sets
// them. A controller asset (RuntimeAnimatorController) holds states on layers, each entered when its parameter (a
// trigger or a bool) is set; entering plays the state's clip, a blank one (no curves: nothing moves), whose events
// call their methods on the scripts of the animator's object, as the engine's AnimationEvent does. There are no tags
// or bones.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum HumanBodyBones { LeftHand = 17, RightHand = 18 }

    public partial class Animator : Behaviour
    {
        static readonly List<Animator> animators = new List<Animator>();
        static Animator() { FrameLoop.AnimationStep += UpdateAll; }
        public Animator() { animators.Add(this); }

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<int, int> layerStates = new Dictionary<int, int>();
        readonly Dictionary<int, RuntimeAnimatorController.State> playing = new Dictionary<int, RuntimeAnimatorController.State>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        /// <summary>A trigger is a bool that stays set until reset or a controller's state consumes it.</summary>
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
        public void Rebind() { bools.Clear(); floats.Clear(); ints.Clear(); layerWeights.Clear(); layerStates.Clear(); playing.Clear(); }
        public void StartPlayback() { }
        public void StopPlayback() { }

        static void UpdateAll()
        {
            animators.RemoveAll(a => a.isDestroyed);
            foreach (var a in animators.ToArray())
                if (a.isActiveAndEnabled && a.runtimeAnimatorController != null) a.Advance();
        }

        /// <summary>
        /// Per layer: a state stays while its parameter is set; an idle layer enters the first of its states whose
        /// parameter is set (a trigger is consumed), and its clip's events are raised in order.
        /// </summary>
        void Advance()
        {
            var states = runtimeAnimatorController.states;
            foreach (var layer in states.Select(s => s.layer).Distinct().ToArray())
            {
                if (playing.TryGetValue(layer, out var current))
                {
                    if (GetBool(current.name)) continue;
                    playing.Remove(layer);
                    layerStates.Remove(layer);
                }
                var next = states.Find(s => s.layer == layer && GetBool(s.name));
                if (next == null) continue;
                if (next.trigger) bools[next.name] = false;
                playing[layer] = next;
                layerStates[layer] = StringToHash(next.name);
                foreach (var e in next.clip.events) if (!isDestroyed) Raise(e.functionName);
            }
        }

        /// <summary>Calls the method on every script of the animator's object that has it.</summary>
        void Raise(string method)
        {
            var receivers = gameObject.GetComponents<MonoBehaviour>().Where(b => FrameLoop.FindMethod(b.GetType(), method) != null).ToArray();
            if (receivers.Length == 0) Debug.LogError($"AnimationEvent '{method}' on animator {name} has no receiver!");
            foreach (var r in receivers) FrameLoop.Send(r, method);
        }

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

    public partial class AnimationClip : Object
    {
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public partial class AnimationEvent
    {
        public string functionName { get; set; }
    }

    /// <summary>The controller asset: its states, each named after the parameter that enters it.</summary>
    public partial class RuntimeAnimatorController : Object
    {
        internal class State { public int layer; public string name; public bool trigger; public AnimationClip clip; }
        internal readonly List<State> states = new List<State>();

        /// <summary>Adds a state on a layer, entered when its parameter (a trigger, or else a bool) is set; it plays the clip.</summary>
        public RuntimeAnimatorController AddState(int layer, string parameter, bool trigger, AnimationClip clip)
        {
            states.Add(new State { layer = layer, name = parameter, trigger = trigger, clip = clip });
            return this;
        }
    }
    public partial class Avatar : Object { }
}
