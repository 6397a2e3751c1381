// Stand-in for Obi Rope (Obi, particle rope physics): ropes keep their blueprint, particles, stretch settings and
// attachments; solvers are listed by their updater. Nothing is simulated: particles stay where the blueprint put them.
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public class ObiSolver : MonoBehaviour { }

    public class ObiLateFixedUpdater : MonoBehaviour
    {
        public List<ObiSolver> solvers = new List<ObiSolver>();
    }

    public class ObiRigidbody : MonoBehaviour { }

    public class ObiRope : MonoBehaviour
    {
        public float stretchingScale = 1f;
        public float stretchCompliance;
        /// <summary>The solver index of each of the rope's particles.</summary>
        public int[] solverIndices = new int[0];

        ObiRopeBlueprint blueprint;

        /// <summary>Setting the blueprint loads its particles into the rope.</summary>
        public ObiRopeBlueprint ropeBlueprint
        {
            get => blueprint;
            set
            {
                blueprint = value;
                solverIndices = new int[value != null ? value.positions.Count : 0];
                for (int i = 0; i < solverIndices.Length; i++) solverIndices[i] = i;
            }
        }

        public int activeParticleCount => solverIndices.Length;

        /// <summary>World position of a particle: its blueprint position, relative to the rope.</summary>
        public Vector3 GetParticlePosition(int solverIndex) => transform.TransformPoint(blueprint.positions[solverIndex]);
    }

    public class ObiParticleGroup : ScriptableObject { }

    public class ObiParticleAttachment : MonoBehaviour
    {
        public Transform target;
        public ObiParticleGroup particleGroup;
    }

    public class ObiRopeBlueprint : ScriptableObject
    {
        public ObiPath path = new ObiPath();
        public List<ObiParticleGroup> groups = new List<ObiParticleGroup>();
        /// <summary>Particle positions in the rope's space, set by generation.</summary>
        internal readonly List<Vector3> positions = new List<Vector3>();

        /// <summary>One particle at each control point of the path, and a particle group named after each point.</summary>
        public void GenerateImmediate()
        {
            positions.Clear();
            groups.Clear();
            foreach (var point in path.points)
            {
                positions.Add(point.position);
                var group = CreateInstance<ObiParticleGroup>();
                group.name = point.name;
                groups.Add(group);
            }
        }
    }

    public class ObiPath
    {
        internal struct ControlPoint { public Vector3 position; public string name; }
        internal readonly List<ControlPoint> points = new List<ControlPoint>();

        public void AddControlPoint(Vector3 position, Vector3 inTangentVector, Vector3 outTangentVector, Vector3 normal, float mass, float rotationalMass, float thickness, int filter, Color color, string name) =>
            points.Add(new ControlPoint { position = position, name = name });

        /// <summary>Edits apply at once here, so there is nothing pending to flush.</summary>
        public void FlushEvents() { }
    }

    public static class ObiUtils
    {
        public const int CollideWithEverything = 0x0000ffff;
        /// <summary>A collision filter: the mask in the high 16 bits, the category bit in the low 16.</summary>
        public static int MakeFilter(int mask, int category) => (mask << 16) | (1 << category);
    }
}
