// Stand-in for the engine's standard-asset helper MeshCombineUtility: a small working replacement. Combine answers
// one new mesh with every instance's vertices and normals moved by its transform, its uvs, and the triangles of its
// sub-mesh renumbered onto the new vertices. Triangle strips are not made.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public static Mesh Combine (MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3> ();
		List<Vector3> normals = new List<Vector3> ();
		List<Vector2> uv = new List<Vector2> ();
		List<int> triangles = new List<int> ();
		foreach (MeshInstance combine in combines)
		{
			Matrix4x4 m = combine.transform;
			int offset = vertices.Count;
			vertices.AddRange (combine.mesh.vertices.Select (v => m.MultiplyPoint (v)));
			normals.AddRange (combine.mesh.normals.Select (n => m.MultiplyVector (n).normalized));
			uv.AddRange (combine.mesh.uv);
			triangles.AddRange (combine.mesh.GetTriangles (combine.subMeshIndex).Select (i => i + offset));
		}
		return new Mesh { name = "Combined Mesh", vertices = vertices.ToArray (), normals = normals.ToArray (), uv = uv.ToArray (), triangles = triangles.ToArray () };
	}
}
