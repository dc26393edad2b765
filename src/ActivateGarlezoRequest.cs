using System;
using System.Collections;
using UnityEngine;
using TinyXmlParser;

public class ActivateGarlezoRequest : MonoBehaviour
{
	[HideInInspector]
	public string url;
	public bool debugMode = false;
	public TextAsset xmlDebug;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Expects the root's first child to hold the visibility integer and its second child to hold
	/// the value passed to ActivateGarlezo.
	/// </summary>
	void AnalyzeFile(string xml)
	{
		Debug.Log("ActivateGarlezoRequest: "+xml);

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);

		int visibility;
		
		// A non-numeric visibility still lets the menu button show. Any number other than 1 leaves
		// canDisplayMenuButton untouched.
		if (!int.TryParse(doc.FirstChild.ChildNodes[0].InnerText,out visibility))
		{
			visibility = 0;
			GarlezoManager.manager.canDisplayMenuButton = true;
			return;
		}
		if (visibility==1)
		{
			//activer le Garlezo
			SendMessageUpwards("ActivateGarlezo", doc.FirstChild.ChildNodes[1].InnerText, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	IEnumerator ConnectToGarlezo()
	{
		if (debugMode)
		{
			AnalyzeFile(xmlDebug.text);
		}
		else
		{
			Debug.Log(url);
			
			WWW wwwMain = new WWW(url);	
			yield return wwwMain;	
			// A failed request, or a reply without the <GARLEZO> tag, falls back to showing the menu
			// button.
			if (string.IsNullOrEmpty(wwwMain.error) && wwwMain.text.Contains("<GARLEZO>"))
			{
				AnalyzeFile(wwwMain.text);
			}
			else
			{
				GarlezoManager.manager.canDisplayMenuButton = true;
			}
		}
		// Runs once the request completes, whatever the outcome.
		Destroy(gameObject);
	}
	
	void Start()
	{
		StartCoroutine(ConnectToGarlezo());
	}
	
}
