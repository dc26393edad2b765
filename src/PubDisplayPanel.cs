/*
 * Keeps an ad panel hidden until its named ad material has a texture, then puts that material into
 * slot materialIndex and shows the renderer. If the texture is not ready at Start, it subscribes
 * to the material's ready event and unsubscribes once that is handled or when the panel is
 * destroyed.
 */
using UnityEngine;

public class PubDisplayPanel : MonoBehaviour {
	
	public int materialIndex;
	
	public string pubMaterialName;

	public void PubMaterialIsReady(PubMaterialsManager.PUBMATERIAL pubMaterial){
		// materials gives a copy: the changed array is set back.
		Material[] materials = renderer.materials;
		materials[materialIndex] = pubMaterial.material;
		renderer.materials = materials;
		renderer.enabled = true;
		pubMaterial.onPubMaterialIsReady -= PubMaterialIsReady;
	}
	
	void OnDestroy(){
		PubMaterialsManager.PUBMATERIAL pubMaterial = PubMaterialsManager.manager.GetPubMaterial(pubMaterialName);
		if(pubMaterial != null){
			pubMaterial.onPubMaterialIsReady -= PubMaterialIsReady;
		}
	}
	
	// Use this for initialization
	void Start () {
		renderer.enabled = false;
		PubMaterialsManager.PUBMATERIAL pubMaterial = PubMaterialsManager.manager.GetPubMaterial(pubMaterialName);
		if(pubMaterial!=null){
			if(pubMaterial.isOK){
				PubMaterialIsReady(pubMaterial);
			}
			else{
				pubMaterial.onPubMaterialIsReady += PubMaterialIsReady;
			}
		}
	}
	
}
