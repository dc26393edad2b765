/*
 * Decides whether a social feature should be switched on, reports it to parent objects with an
 * ActivateSocialNet message, then destroys itself. In debug mode it reads the bundled XML and
 * sends the LINK text; otherwise it downloads url and sends the whole response body.
 */
using UnityEngine;
using System.Collections;

public class ActivateSocialNetRequest : MonoBehaviour {

	[HideInInspector]
	public string url;
	public bool debugMode;
	public TextAsset xmlDebug;
	
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
	
	
	IEnumerator ConnectToSocialNet(){

		if(debugMode){
	    	TinyXmlParser.XmlDocument xmlDoc = new TinyXmlParser.XmlDocument();
			xmlDoc.LoadXml(xmlDebug.text);
				// <GARLEZO>
				// <ACTIVATED>0</ACTIVATED> 0 or 1 to activate or not social  
				// <LINK></LINK>    
				// </GARLEZO>
				
			int activate;
			// Node 0 is ACTIVATED and node 1 is LINK; text that does not parse counts as 0.
			if(!int.TryParse(xmlDoc.FirstChild.ChildNodes[0].InnerText, out activate))
				activate = 0;

			if(activate == 1)
				SendMessageUpwards("ActivateSocialNet", xmlDoc.FirstChild.ChildNodes[1].InnerText, SendMessageOptions.DontRequireReceiver);	
		}
		else{
		
		WWW wwwMain  = new WWW(url);
		
		yield return wwwMain;
		
		if(string.IsNullOrEmpty(wwwMain.error) && wwwMain.text.Contains("<GARLEZO>")){
			SendMessageUpwards("ActivateSocialNet", wwwMain.text, SendMessageOptions.DontRequireReceiver);
			}
		
		}
		
		Destroy(gameObject);
	}
	// Use this for initialization
	void Start () {
	       StartCoroutine(ConnectToSocialNet());
	}
}
