/*
 * Store manager subclass whose Awake destroys its own GameObject without calling the base, so it
 * never registers as manager; its canBuy returns productInfosHaveBeenFetched.
 */
using UnityEngine;

public class StoreKitIPHONECustomManager : StoreKitCustomManager {
	
	[HideInInspector]
	public bool productInfosHaveBeenFetched = false;

	int nTries = 0;
    public int nMaxTriesFetchProducts = 10;
    public float durationBetween2TriesFetchProducts = 2f;
	
	public override void Awake()
	{
        Destroy(gameObject);
	}
	
	public override bool canBuy {
		get {return productInfosHaveBeenFetched;}
	}
}
