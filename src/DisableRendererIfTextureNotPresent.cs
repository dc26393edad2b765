/*
 * Hides and destroys its object when the chosen material slot has no main texture.
 */
using UnityEngine;

public class DisableRendererIfTextureNotPresent : MonoBehaviour {
	public int materialIndex;
	
	void Start () {
		renderer.enabled = (renderer.materials[materialIndex].mainTexture != null);
		if(!renderer.enabled) {
			Destroy(gameObject);
		}
	}
}
