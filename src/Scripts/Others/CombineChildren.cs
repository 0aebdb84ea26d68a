/*
 * Merges the meshes of this object's children into one combined mesh per material name, so the
 * children's geometry is drawn by fewer renderers. A first pass over every MeshRenderer registers
 * each distinct material name, keeping the first Material object seen under that name. A second
 * pass turns each MeshFilter whose renderer has exactly one non-null material into a
 * CombineInstance and destroys that child renderer. A last pass creates one "Combined mesh" child
 * per registered name. Everything runs once, in Start.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	void Start() {
		// Get world to local matrix
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		
		Dictionary<string, List<CombineInstance>> combines = new Dictionary<string, List<CombineInstance>>();
		Dictionary<string, Material> materials = new Dictionary<string, Material>();
		
		// Collect the meshes of every child, organized by the name of their material
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in meshRenderers) {
			foreach(Material material in meshRenderer.sharedMaterials) {
				if(material != null && !combines.ContainsKey(material.name)){
					combines.Add(material.name, new List<CombineInstance>());
					materials.Add(material.name, material);
				}
			}
		}
		
		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		foreach(MeshFilter filter in filters) {
			if (filter.sharedMesh == null) continue;
			
			Renderer curRenderer = filter.GetComponent<Renderer>();
			if (curRenderer.sharedMaterial == null || curRenderer.sharedMaterials.Length > 1) continue;
			
			CombineInstance ci = new CombineInstance();
			ci.mesh = filter.sharedMesh;
			// Multiplying the child's local-to-world matrix by this object's world-to-local matrix
			// expresses the child's vertices in this object's local space. The combined child is
			// placed at identity below this object, so the geometry renders where it was.
			ci.transform = myTransform * filter.transform.localToWorldMatrix;
			// Grouping is by material name, not by Material reference, so two different materials
			// that share a name merge into the first one registered for that name.
			combines[curRenderer.sharedMaterial.name].Add(ci);
			
			Destroy(curRenderer);
		}
		
		// Create a mesh for every different material
		foreach(Material material in materials.Values){
			GameObject go = new GameObject("Combined mesh");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			
			MeshFilter filter = go.AddComponent<MeshFilter>();
			// The true arguments merge all sub-meshes into one and apply each instance's
			// transform. A material that was only ever used on multi-material renderers still gets
			// a combined object, built from an empty list.
			filter.mesh.CombineMeshes(combines[material.name].ToArray(), true, true);
			
			MeshRenderer curRenderer = go.AddComponent<MeshRenderer>();
			curRenderer.material = material;
		}
	}
}
