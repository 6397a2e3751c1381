// Stand-in for the Unity engine's trigger messages: after each physics step, OnTriggerEnter, OnTriggerStay and
// OnTriggerExit(Collider) go to the scripts of both objects of each pair whose boxes overlap, where one of the two is
// a trigger and one has a Rigidbody (or is a CharacterController). A collider switched off or destroyed drops out
// without an exit, as in the engine.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Collider
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Collider()
        {
            FrameLoop.FixedStep += RaiseTriggers;
            FrameLoop.Resetting += () => touching.Clear();
        }

        static void RaiseTriggers()
        {
            var live = all.Where(c => !c.isDestroyed && c.enabled && c.gameObject.activeInHierarchy).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && (HasBody(a) || HasBody(b)) && Overlap(a.bounds, b.bounds)) now.Add((a, b));
                }
            foreach (var pair in now) Message(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && live.Contains(pair.Item1) && live.Contains(pair.Item2)) Message(pair, "OnTriggerExit");
            touching = now;
        }

        static bool HasBody(Collider c) => c is CharacterController || c.GetComponentInParent<Rigidbody>() != null;

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        static void Message((Collider a, Collider b) pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        /// <summary>To the collider's object and, when it belongs to a Rigidbody on another object, to that one too.</summary>
        static void Send(Collider to, Collider other, string message)
        {
            var objects = new List<GameObject> { to.gameObject };
            var body = to.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != to.gameObject) objects.Add(body.gameObject);
            foreach (var go in objects)
                foreach (var script in go.GetComponents<MonoBehaviour>())
                {
                    if (script.isDestroyed) continue; // a disabled script gets them too, as in the engine
                    MethodInfo m = null;
                    for (var t = script.GetType(); t != null && m == null; t = t.BaseType)
                        m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(Collider) }, null);
                    if (m == null) continue;
                    try { m.Invoke(script, new object[] { other }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                }
        }
    }
}
