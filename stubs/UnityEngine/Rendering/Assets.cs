// Stand-in for the Unity engine's render assets: Material (properties and keywords kept by name), Texture,
// Texture2D (raw data kept), RenderTexture, Mesh (normals and triangles kept) and Matrix4x4.TRS. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        Material() { }
        /// <summary>A copy of the source's properties and keywords.</summary>
        public Material(Material source)
        {
            properties = new Dictionary<string, object>(source.properties);
            keywords = new HashSet<string>(source.keywords);
            name = source.name;
        }

        T Get<T>(string name) => properties.TryGetValue(name, out var v) && v is T t ? t : default;
        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => Get<Color>(name);
        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => properties[name + "_Offset"] = value;
        public Texture mainTexture { get => Get<Texture>("_MainTex"); set => properties["_MainTex"] = value; }
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public partial class Texture : Object { public virtual int width { get; set; } public virtual int height { get; set; } }
    public partial class RenderTexture : Texture { }
    public enum TextureFormat { RGBA32 = 4 }

    public partial class Texture2D : Texture
    {
        internal byte[] rawData;
        /// <summary>
        /// The format, mipmap and linear arguments are ignored in this stub; the engine uses them
        /// to lay out the texture's data.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) { this.width = width; this.height = height; }
        /// <summary>
        /// The data is copied without checking its length against the texture's size and format,
        /// which the engine checks before loading.
        /// </summary>
        public void LoadRawTextureData(byte[] data) => rawData = (byte[])data.Clone();
        /// <summary>Uploads to the graphics card in the engine; the stand-in has none.</summary>
        public void Apply() { }
    }

    public partial class Mesh : Object
    {
        List<int[]> subMeshes = new List<int[]>();
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int subMeshCount => subMeshes.Count;
        public int[] GetTriangles(int submesh) => (int[])subMeshes[submesh].Clone();
        public void SetTriangles(int[] triangles, int submesh)
        {
            while (subMeshes.Count <= submesh) subMeshes.Add(new int[0]);
            subMeshes[submesh] = (int[])triangles.Clone();
        }
    }

    public partial struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m33;

        /// <summary>The matrix that scales, then rotates, then moves.</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            var x = q * new Vector3(s.x, 0, 0); var y = q * new Vector3(0, s.y, 0); var z = q * new Vector3(0, 0, s.z);
            return new Matrix4x4
            {
                m00 = x.x, m01 = y.x, m02 = z.x, m03 = pos.x,
                m10 = x.y, m11 = y.y, m12 = z.y, m13 = pos.y,
                m20 = x.z, m21 = y.z, m22 = z.z, m23 = pos.z,
                m33 = 1,
            };
        }
    }
}
