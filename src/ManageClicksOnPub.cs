/*
 * Turns a quick tap on an ad panel into a click on its in-game ad. Update tracks one finger: a
 * touch that begins over one of the child box colliders is remembered, and if the same finger
 * lifts over that same collider within 0.5 seconds, OpenWebView finds the panel's PubDisplayPanel,
 * looks up its material by name and calls Clicked on the ad.
 */
using UnityEngine;

public class ManageClicksOnPub : MonoBehaviour {

 public BoxCollider[] pubColliders;
 private float touchStartTime;
 private BoxCollider touchCollider;
 
 private int fingerId = -1;

 private void RetrievePubBoxColliders(){
	pubColliders = GetComponentsInChildren<BoxCollider>();
 }
 
   // Use this for initialization
   void Start () {
	pubColliders = null;
	touchCollider = null;
	fingerId = -1;
	touchStartTime = Time.time;

	// The colliders are gathered after a 0.3 second delay; until then pubColliders is null and
	// Update does nothing.
	Invoke("RetrievePubBoxColliders", 0.3f);
   }
   
   private BoxCollider FindTouchedCollider(Vector2 fingerPos)
   {		
		Ray camRay = Camera.main.ScreenPointToRay(fingerPos);
			
		// Returns the first collider, in child order, whose own Raycast is hit, which is not
		// necessarily the nearest one.
		for(int i = 0; i < pubColliders.Length; ++i)
		{
		
		RaycastHit hit;
		
		if(pubColliders[i].Raycast(camRay, out hit, Mathf.Infinity))
			{	
				return pubColliders[i];
			}
		}
		
		return null;
    }

	void OpenWebView(){
	
	 if(touchCollider){		
			PubDisplayPanel pubDisplayPanel = touchCollider.GetComponent<PubDisplayPanel>(); 
			if(pubDisplayPanel){
				PubMaterialsManager.PUBMATERIAL pubMaterialClicked = PubMaterialsManager.manager.GetPubMaterial(pubDisplayPanel.pubMaterialName);
				
				if(pubMaterialClicked != null){
					AdTextureInGame inGameAd = pubMaterialClicked.adTextureInGame;
					if(inGameAd!=null){
						inGameAd.Clicked();
					}	
					else{
						Debug.LogError("NO ad");
					}
				}
				else
					Debug.LogError("No pubMaterial found with the name " + pubDisplayPanel.pubMaterialName + " from PubDisplayPanel " + pubDisplayPanel.gameObject.name);
			}
			else{
				Debug.Log("NO disableRendererIfTextureNotPresent");
			}
	 }
	}
   
   // Update is called once per frame
   void Update () {
	
	if(pubColliders == null)
		return;
	
    // Any frame with zero or several touches drops the pending tap; the Moved and Stationary
    // phases leave it as it is.
    if (Input.touchCount == 1) // user is touching the screen with a single touch
    {
        Touch touch = Input.touches[0]; // get the touch
        if (touch.phase == TouchPhase.Began) //check for the first touch
        {
            touchCollider = FindTouchedCollider(touch.position);
			if(touchCollider != null){
            		fingerId = Input.touches[0].fingerId;
            		touchStartTime = Time.time;
					}
				else
				    fingerId = -1;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            if (Input.touches[0].fingerId == fingerId && //the release of the finger is the one I am listening to
                touchCollider != null &&
                touchCollider == FindTouchedCollider(touch.position) && //check location of release
                Time.time - touchStartTime < 0.5f) //check time of touch
            {
                Debug.Log("OPEN WEB VIEW " + Time.time);
                //openWebView 
				OpenWebView();
            fingerId = -1;
			touchCollider = null;
			} else {
                fingerId = -1;
			    touchCollider = null;
			}
        }
    }
    else{
            fingerId = -1;
			touchCollider = null;
		}
}
}
