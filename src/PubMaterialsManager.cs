/*
 * Holds the inspector list of named ad materials, indexes them by name and loads each linked ad.
 * Start begins loading each distinct AdTextureInGame once and subscribes to its load event. When
 * one loads, every material that uses it gets the ad texture and scale and raises its ready event
 * for the waiting PubDisplayPanel objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PubMaterialsManager : MonoBehaviour {
	
	public List<PUBMATERIAL> pubMaterials;
	
	public static PubMaterialsManager manager;
	
	private Dictionary<string, PUBMATERIAL> dicoPubMaterials = new Dictionary<string, PUBMATERIAL>();
	
	public PUBMATERIAL GetPubMaterial(string name){
		PUBMATERIAL pubMaterial = null;
		if(dicoPubMaterials.TryGetValue(name, out pubMaterial)){

				return pubMaterial;
		}
		return null;
	}

	// Use this for initialization
	void Awake () {
		
		// Only the first instance becomes manager, yet every instance persists and fills its own
		// dictionary.
		if(!manager){
			manager = this;
		}
		
		DontDestroyOnLoad(gameObject);

		foreach(PUBMATERIAL pubMat in pubMaterials){
			// Add throws on a repeated name, so the names in pubMaterials must be unique.
			dicoPubMaterials.Add(pubMat.name, pubMat);
		}
	}
	
	protected void AdSucceededToLoadAD(AdTextureInGame adTextureInGameLoaded){
		
		Debug.Log("PubMaterialsManager: " + adTextureInGameLoaded.name + "    " + name);
		
		// Several materials may share one ad, so all of the matches are updated.
		var materialsList = from item in dicoPubMaterials where item.Value.adTextureInGame == adTextureInGameLoaded select item;
		foreach(KeyValuePair<string, PUBMATERIAL> pair in materialsList){
			pair.Value.material.mainTexture = adTextureInGameLoaded.GetAdTexture();
			pair.Value.material.mainTextureScale = pair.Value.textureScale;
			pair.Value.MaterialIsReady();
		}
	
	}
	
	// Use this for initialization
	void Start () {
	
		
		List<AdTextureInGame> adsAlreadyloaded = new List<AdTextureInGame>();
		foreach(PUBMATERIAL pubMaterial in pubMaterials){
			if(pubMaterial.adTextureInGame != null)
			{
				//We don't want to load a same Ad into two textures, therefore we check that this hasn't been already done
				if(!adsAlreadyloaded.Contains(pubMaterial.adTextureInGame))
				{
					pubMaterial.adTextureInGame.StartLoadingAd();
					adsAlreadyloaded.Add(pubMaterial.adTextureInGame);
					pubMaterial.adTextureInGame.OnLoadSuccess += AdSucceededToLoadAD;
				}
			
			}
			else
				Debug.LogError("pubMaterial.adTextureInGame is null in " + pubMaterial.name);
		}
		
		adsAlreadyloaded.Clear();
		adsAlreadyloaded = null;
	}
	
	public delegate void PubMaterialNotification(PUBMATERIAL pubMaterial);
	
	[System.Serializable]
	public class PUBMATERIAL{
		public string name;
		public AdTextureInGame adTextureInGame;
		public Material material;
		public Vector2 textureScale;
		
		public event PubMaterialNotification onPubMaterialIsReady;
		
		public bool isOK{
			get{
				// Ready means a main texture is set; AdSucceededToLoadAD sets it before
				// MaterialIsReady fires.
				return (material.mainTexture != null);
			}
		}
		
		public void MaterialIsReady(){
			// With no subscribers the event is null, which is why it is checked first.
			if(onPubMaterialIsReady != null)
				onPubMaterialIsReady(this);
		}
		
	}
}
