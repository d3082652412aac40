/*
 * On Awake, every material instance on this object's and its children's renderers is put in queue
 * 3000, Unity's transparent range.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue_GetChild")]
public class SetRenderQueue_GetChild : MonoBehaviour
{
	[SerializeField]
	protected void Awake()
	{
		Renderer[] children;
		children = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer child in children){
			MeshRenderer meshRenderer;
			meshRenderer = (MeshRenderer)child;
			// These are per-renderer instances, so shared assets keep their own queues.
			var gameMaterials = meshRenderer.materials;
			foreach(Material mat in gameMaterials){
				mat.renderQueue = 3000;
			}
		}
	}
}
