// Stand-in for the Unity engine's renderers (Mesh, SkinnedMesh, Line), MeshFilter, LODGroup and ParticleSystem:
// their settings and materials are kept; `material`/`mesh` give this renderer its own copy, as in the engine.
// Nothing is drawn, so no renderer is visible and no particle is emitted beyond the playing state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool ownCopies;

        public bool enabled { get; set; } = true;
        /// <summary>Whether a camera sees it; nothing is drawn in the stand-in.</summary>
        public bool isVisible => false;
        public Material[] sharedMaterials { get => shared.ToArray(); set { shared = value?.ToArray() ?? new Material[0]; ownCopies = false; } }
        /// <summary>This renderer's own copies of its materials, made on first use.</summary>
        public Material[] materials
        {
            get
            {
                if (!ownCopies) { shared = shared.Select(m => m == null ? null : new Material(m)).ToArray(); ownCopies = true; }
                return shared.ToArray();
            }
        }
        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; ownCopies = true; }
        }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public partial class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();
        public int positionCount
        {
            get => points.Count;
            set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); }
        }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        /// <summary>Sets the first positions (as many as positionCount allows).</summary>
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < points.Count; i++) points[i] = positions[i]; }
    }

    public partial class MeshFilter : Component
    {
        Mesh shared;
        bool ownCopy;
        public Mesh sharedMesh { get => shared; set { shared = value; ownCopy = false; } }
        /// <summary>This filter's own copy of its mesh, made on first use.</summary>
        public Mesh mesh
        {
            get { if (!ownCopy && shared != null) { shared = Instantiate(shared); ownCopy = true; } return shared; }
        }
    }

    public partial struct LOD
    {
        public Renderer[] renderers;
    }

    public partial class LODGroup : Component
    {
        LOD[] lods = new LOD[0];
        internal int forcedLevel = -1;
        public LOD[] GetLODs() => lods.ToArray();
        public void SetLODs(LOD[] value) => lods = value.ToArray();
        /// <summary>Keeps the level to force (-1 for none); nothing is drawn.</summary>
        public void ForceLOD(int index) => forcedLevel = index;
    }

    /// <summary>Plays and stops; no particles are simulated.</summary>
    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isEmitting => isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
