using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	/* This option has a far longer preprocessing time at startup but leads to better runtime performance.
	 * When this option is set the script not only combines meshes it also generates triangle strips 
	 * to optimize rendering performance. Usually this option is worth it except for cases when you
	 * generate of combine meshes at runtime. */
	public bool generateTriangleStrips = true;
		
	// Use this for initialization
	void Start () {
		// This also returns this object's own MeshFilter, which gets merged with the children.
		Component[] filters  = GetComponentsInChildren( typeof( MeshFilter ) );
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh  = new Hashtable();
	
		for (int i=0;i<filters.Length;i++) {
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				// Each mesh is moved into this object's local space, so the combined mesh sits
				// correctly under this transform.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials =  curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++) {
					// Materials beyond the mesh's submesh count reuse the last submesh. For
					// example, 3 materials on a 2-submesh mesh map to submeshes 0, 1 and 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
	
					// Instances are grouped by material, and one combined mesh is built per group.
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add(instance);
					}
					else {
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
				
				// Only renderers whose meshes were taken are hidden. Disabled renderers and
				// meshless filters stay as they are.
				curRenderer.enabled = false;
			}
		}
			
		// Hashtable order is not defined, so the order of the created children is not fixed.
		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// We always need to create a new GameObject for combined meshes because otherwise
			// we would be adding meshes to an already combined mesh. Since the ArrayList
			// only contains instances not already added to another combined mesh we are safe.
			if (materialToMesh.Count == 1) {
				// We don't need to create a child object if there is only one class of materials to combine.
				// It means we can put the combined mesh renderer on the same object as this script for convenience.
				if (GetComponent(typeof(MeshFilter)) == null) {
					gameObject.AddComponent(typeof(MeshFilter));
				}
				
				if (!GetComponent("MeshRenderer")) {
					gameObject.AddComponent("MeshRenderer");
				}
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				// With a single material group, the result replaces this object's own mesh, which
				// was already merged into the instances.
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				transform.renderer.material = (Material)de.Key;
				transform.renderer.enabled = true;
			}
			else {
				// Each material group gets its own child. The identity local transform keeps the
				// local-space vertices aligned with this object.
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	
	}
}
