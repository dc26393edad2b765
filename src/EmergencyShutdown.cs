/*
 * On start, asks a server whether the app may keep running, and quits it when told not to. Start
 * keeps the object across scene loads and runs GetEmergencyShutdownInstructions, which builds the
 * ActivateApp request from the server name, version, platform and language. It then polls the
 * download every 0.1 seconds and reads the Activation and DesactivationURL children of the reply's
 * ActivateApp element. An Activation of 0 opens the DesactivationURL when one is given and then
 * calls Application.Quit; every other outcome, including no network, only logs before the object
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class EmergencyShutdown : MonoBehaviour_CustomBase {

	// ------------------------------------------------------------
	// Base URL
	// ------------------------------------------------------------
	public const string baseURL = "http://www.appserver.example/connecteurs/access.asp";
	
	// ------------------------------------------------------------
	// Emergency Shutdown Request action
	// ------------------------------------------------------------
	protected const string REQUEST_ACTION_EMERGENCY_SHUTDOWN	= "ActivateApp";
	
	
	// ------------------------------------------------------------
	// Common common parameters
	// ------------------------------------------------------------
	public bool debug = false;
	public string applicationNameOnServer = string.Empty;
	public string applicationVersionOnServer = "1.0";
	
	
	
	// ------------------------------------------------------------
	// Util
	// ------------------------------------------------------------
	protected enum DebugLogType {LOG, WARNING, ERROR}
	/// <summary>
	/// Writes nothing unless debug is true. A null component switches the prefix to the static
	/// label.
	/// </summary>
	protected void DebugLog(string debugString, Component comp = null, DebugLogType debugType = DebugLogType.LOG) // Optional params only possible for compilers that support it. Native Unity Api does not...
	{
		if (debug)
		{
			string completeDebugString;
			if (comp != null)
				completeDebugString = comp.gameObject.name + "(" + comp.name + ") " + Time.time.ToString("00.00") + ": " + debugString;
			else
				completeDebugString = "EmergencyShutdown Static " + Time.time.ToString("00.00") + " : " + debugString;

			switch (debugType)
			{
			case DebugLogType.LOG :
				Debug.Log(completeDebugString);
				break;
			case DebugLogType.WARNING :
				Debug.LogWarning(completeDebugString);
				break;
			case DebugLogType.ERROR :
				Debug.LogError(completeDebugString);
				break;
			default:
				Debug.Log(completeDebugString);
				break;
			}
		}
	}
	
	
	
	
	// ------------------------------------------------------------
	// Services available to derivates classes
	// ------------------------------------------------------------
	protected string GetCommonServerRequestParameters()
	{
		// Platform
		string platformName = "ANDROID";
		
		if(string.IsNullOrEmpty(platformName))
			platformName = "UNKNOWN";

		// For example, name Game, version 1.0 and English give
		// g=Game&V=V1.0&pf=ANDROID&c=ANDROID_Game_V1.0_AAAMMM&lg=EN. The language code is the
		// first two letters of the SystemLanguage name, upper-cased, so French gives FR.
		return "g=" + this.applicationNameOnServer + "&" +
			"V=V" + this.applicationVersionOnServer + "&" +
			"pf=" + platformName + "&" +
			"c=" + platformName + "_" + this.applicationNameOnServer + "_V" + this.applicationVersionOnServer + "_AAAMMM&" +
			"lg=" + Application.systemLanguage.ToString().Substring(0, 2).ToUpper();
	}

	public string GetEmergencyShutdownRequest()
	{
		// Produces baseURL?Action=ActivateApp& followed by the common parameters.
		return  baseURL + "?" +
			"Action=" + REQUEST_ACTION_EMERGENCY_SHUTDOWN + "&" +
				GetCommonServerRequestParameters();
	}

	
	// ------------------------------------------------------------
	// Handle server request ActivateApp
	// ------------------------------------------------------------
	protected void Start()
	{
		DebugLog("Start", null, DebugLogType.LOG);
		
		// Application specific values
		DontDestroyOnLoad(this.gameObject);
		
		StartCoroutine(GetEmergencyShutdownInstructions());
	}
	
	protected IEnumerator GetEmergencyShutdownInstructions()
	{
		DebugLog("Emergency Shutdown request start", null, DebugLogType.LOG);
		// The request starts one frame after Start, not within it.
		yield return null;
		
		// Without network the request is skipped, but the object is still destroyed at the end.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			string emergencyShutdownRequestUrl = GetEmergencyShutdownRequest();
		
			DebugLog("Emergency Shutdown request url (" + emergencyShutdownRequestUrl.Length + ") : " + emergencyShutdownRequestUrl, null, DebugLogType.LOG);
			
			WWW wwwMain = new WWW(emergencyShutdownRequestUrl);
			if (wwwMain == null)
				DebugLog("... WWW NULL ...", null, DebugLogType.LOG);
			else
				DebugLog("... WWW NOT NULL ...", null, DebugLogType.LOG);
			
			// There is no timeout: the coroutine waits as long as the download is pending.
			while(wwwMain.isDone == false)
				yield return new WaitForSeconds(0.1f);
			
			if (wwwMain.isDone == true)
				DebugLog("... WWW returned..." +
					(string.IsNullOrEmpty(wwwMain.error) && string.IsNullOrEmpty(wwwMain.text) == false ? wwwMain.text : "Chaine nulle ou vide"),
				         null, DebugLogType.LOG);
	
			// Check received string (here XML) for error
			if (wwwMain.isDone == true && string.IsNullOrEmpty(wwwMain.error) && wwwMain.text.Contains("<" + REQUEST_ACTION_EMERGENCY_SHUTDOWN + ">"))
			{
				if(string.IsNullOrEmpty(wwwMain.error))
					DebugLog("Emergency Shutdown request NO ERROR: " + wwwMain.text, null, DebugLogType.LOG);
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(wwwMain.text);
				if (xmlDoc != null)
				{
					// Server response XML contains requestAction
					XmlNode node_ActivateApp = xmlDoc.LastChild;
					// Only a reply whose last top-level node is ActivateApp is parsed.
					if (node_ActivateApp.Name == REQUEST_ACTION_EMERGENCY_SHUTDOWN)
					{
						// Parsing
						bool activationValueParsed = false;
						// Starting at -1 means that only a parsed value of exactly 0 triggers
						// shutdown. Missing or unparsable text, or any other number such as 1,
						// keeps the app running.
						int activationValue = -1;
						bool desactivationURLValueParsed = false;
						string desactivationURLValue = string.Empty;
						
						
						for (int i = 0; i < node_ActivateApp.ChildNodes.Count; i++)
						{
							XmlNode subNode = node_ActivateApp.ChildNodes[i];
							
							if (subNode != null)
							{
								// Common
								if (subNode.Name == "Activation")
								{
									if(string.IsNullOrEmpty(subNode.InnerText) == false && int.TryParse(subNode.InnerText, out activationValue) == true)
										activationValueParsed = true;
								}
								else if (subNode.Name == "DesactivationURL")
								{
									// The node's presence is recorded even when its text is empty;
									// the empty case is filtered before opening.
									desactivationURLValueParsed = true;
									desactivationURLValue = subNode.InnerText;
								}
							}
						}
						
						// Debug
						DebugLog("activationValueParsed : " + activationValueParsed, null, DebugLogType.LOG);
						DebugLog("activationValue : " + activationValue, null, DebugLogType.LOG);
						DebugLog("desactivationURLValueParsed : " + desactivationURLValueParsed, null, DebugLogType.LOG);
						DebugLog("desactivationURLValue : " + desactivationURLValue, null, DebugLogType.LOG);
						

						// Check Activation
						if (activationValueParsed && activationValue == 0)
						{
							// Open desactivation URL
							if (desactivationURLValueParsed && string.IsNullOrEmpty(desactivationURLValue) == false)
							{
								// The 0.5 second wait and the end-of-frame yield below give the
								// URL request time to be handed off before Quit.
								Application.OpenURL(desactivationURLValue);
								yield return new WaitForSeconds(0.5f);
							}
							
							// Quit app
							yield return new WaitForEndOfFrame();
							Application.Quit();
							yield return null;
						}
					}
					else
						DebugLog("Emergency Shutdown request : no " + REQUEST_ACTION_EMERGENCY_SHUTDOWN + " node found in " + wwwMain.text, null, DebugLogType.LOG);
				}
				else
					DebugLog("Emergency Shutdown request : no XmlDoc found in " + wwwMain.text, null, DebugLogType.LOG);
			}
			else if (wwwMain.isDone == true)
			{
				// Separates a reply that lacks ActivateApp from a transport error.
				if (string.IsNullOrEmpty(wwwMain.error) && string.IsNullOrEmpty(wwwMain.text) == false)
					DebugLog("Emergency Shutdown request ERROR: text = " + wwwMain.text, null, DebugLogType.LOG);
				else
					DebugLog("Emergency Shutdown request ERROR: error = " + wwwMain.error, null, DebugLogType.LOG);
			}
		}
		else
			DebugLog("No network access", null, DebugLogType.LOG);

		
		// Destroy
		Destroy(gameObject);
	}
}
