/*
 * A popup that shows the score message and a text field for posting to Facebook. A three-state
 * step decides whether the send button is shown, and Update refreshes that every frame. Each
 * status update replaces a single child message made from a prefab and filled with localized text.
 * The message disappears after a delay and can take the popup with it. The login, permission and
 * posting callbacks move the step and choose which message to display.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class FacebookPopup : MonoBehaviour {


	private enum STEP{
		notlogged,
		logged,
		posting
	}
	
	private STEP step;
	public SpriteText sprTxtScoreMsg;
	public UITextField textField;
	
	public GameObject messagePrefab;
	private GameObject message;
	
	public GameObject sendButtonGO;
	
	// Boolean to avoid spaming of requests to Facebbook server
	private bool reauthorizeWithPublishPermissions_HAS_BEEN_ALREADY_ASKED;


	private bool publishPermissionsHasveBeenGranted;

	/// <summary>
	/// Destroying the old message first keeps only one on screen. The new one sits one unit along
	/// negative z from the popup. With killPopupAtEnd, the whole popup is destroyed after the same
	/// delay.
	/// </summary>
	private void DisplayNewMessage( string msgCode, float duration,bool killPopupAtEnd ){
		DestroyImmediate(message);
		message = Instantiate( messagePrefab ) as GameObject;
		message.transform.parent = transform;
		message.transform.position = transform.position - Vector3.forward*1f ;
		message.GetComponent<SpriteText>().Text = 
			LANG.manager.TEXT( msgCode );
	
		Destroy( message, duration );
		if( killPopupAtEnd )
		Destroy( gameObject, duration );
	}
	
	private void OnDestroy(){

	}
	
	private void Start () {
		sprTxtScoreMsg.Text = SocialNetManager.manager.stringScoresTextToFacebook;
		
		SetSendButton();
		DisplayNewMessage("FACEBOOK_CONNECT", 5.0f, false);
	}
	
	private void SetSendButton(){
		// The button is visible only in the logged step, so it is hidden before login and while a
		// post is pending.
		sendButtonGO.SetActive( step == STEP.logged );
	}
	
	private void Update () {
		SetSendButton();
	}

	private void SendButtonHasBeenHit () {
		Debug.Log("FACEBOOOK: POSTING SCORE ON WALL: \n message = "+SocialNetManager.manager.stringScoresTextToFacebook 
			+ "\n"+ textField.text
			+ "\n link = "+SocialNetManager.manager.facebookInfos.FacebookLink 
			+ "\n name = "+SocialNetManager.manager.facebookInfos.FacebookLinkName
			+ "\n picture = "+SocialNetManager.manager.facebookInfos.FacebookImageLink
			+ "\n caption = "+SocialNetManager.manager.facebookInfos.FacebookImageCaption);

		// A duration of 1000000 s keeps the posting message up until postOnWallCompletionHandler
		// replaces it.
		DisplayNewMessage( "FACEBOOK_POSTING", 1000000f, false);
		step = STEP.posting;
	}
	
	private void CancelButtonHasBeenHit () {
		Destroy(gameObject);
	}
	
	private void facebookLogin (){
		step = STEP.logged;
		publishPermissionsHasveBeenGranted = false;
		List<object> permissionsGranted = null;
		// The granted items are joined with ";" and searched as substrings. Both publish_actions
		// and publish_stream must appear for the flag to be set.
		if( permissionsGranted != null && permissionsGranted.Count > 0 ){
			string listPermissions = string.Empty;
			
			foreach( object item in permissionsGranted ){
				listPermissions = listPermissions + item + ";";
			}
			
			if( listPermissions.Contains("publish_actions") && listPermissions.Contains("publish_stream") ){
				publishPermissionsHasveBeenGranted = true;
			}
		}
		
		if( publishPermissionsHasveBeenGranted ){
			DisplayNewMessage( "FACEBOOK_CONNECTED", 2.0f, false);
			Debug.Log( "Facebook logged in and permissions granted" );
		}else if(reauthorizeWithPublishPermissions_HAS_BEEN_ALREADY_ASKED ){
			DisplayNewMessage( "FACEBOOK_NOT_CONNECTED", 3.0f, true);
			Debug.Log( "Facebook logged in but permissions not granted" );
		}else{
			reauthorizeWithPublishPermissions_HAS_BEEN_ALREADY_ASKED = true;
			DisplayNewMessage( "FACEBOOK_AUTH_PUBLISH", 1000.0f, false);
			Debug.Log( "Facebook logged in but asking for permissions" );
		}
	}
	
	private void facebookLoginFailed( P31Error error ){
		DisplayNewMessage( "FACEBOOK_NOT_CONNECTED", 3.0f, true);
		Debug.Log( "Facebook login failed: (code : "+error.code+" ; domain : "+error.domain+")" + error.message );
	}
	
	private void facebookPublishPermissionsFailed( P31Error error ){
		DisplayNewMessage( "FACEBOOK_NOT_CONNECTED", 3.0f, true);
		Debug.Log( "Facebook facebookPublishPermissionsFailed: (code : "+error.code+" ; domain : "+error.domain+")" + error.message );
	}
	
	private void facebookPublishPermissionsSucceeded (){
		DisplayNewMessage( "FACEBOOK_CONNECTED", 2.0f, false);
		Debug.Log( "Facebook facebookPublishPermissionsSucceeded: " );
	}
	
	
	private void postOnWallCompletionHandler( string error, object result)
	{
		if(string.IsNullOrEmpty(error))
		{
			DisplayNewMessage( "FACEBOOK_POST_SUCCESFUL", 3.0f, false);
			// Returning to logged shows the send button again. On error the popup closes after 3
			// s.
			step = STEP.logged;
			Debug.Log( "Facebook: postOnWallCompletionHandler NOERROR, result = " + (result as string) );
		}else{
			DisplayNewMessage( "FACEBOOK_POST_FAILED", 3.0f, true);
			Debug.Log( "Facebook: postOnWallCompletionHandler ERROR = " + error );
		}
	}
	
}
