/*
 * Turns a mesh inside out at start by negating every normal and then swapping the first two
 * indices of each triangle in every submesh. This flips the winding order so the faces that render
 * match the reversed normals.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class ReverseNormals : MonoBehaviour {
	// Use this for initialization
	void Start () {
		MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
		if (filter != null) {
			Mesh mesh = filter.mesh;
			
			// Normals
			Vector3[] normals = mesh.normals;
			for (int i=0;i<normals.Length;i++)
				normals[i] = -normals[i];
			mesh.normals = normals;
			
			for (int m=0;m<mesh.subMeshCount;m++)
			{
				// Triangles
				int[] triangles = mesh.GetTriangles(m);
				for (int i=0;i<triangles.Length;i+=3)
				{
					int temp = triangles[i + 0];
					triangles[i + 0] = triangles[i + 1];
					triangles[i + 1] = temp;
				}
				mesh.SetTriangles(triangles, m);
			}
		}
	}
}
