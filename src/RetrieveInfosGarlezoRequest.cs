/*
 * Fetches url once started. Only a reply with no error that contains <GARLEZO> is sent upward as
 * UpdateInfosGarlezo; the object destroys itself either way.
 */
using System;
using System.Collections;
using UnityEngine;

public class RetrieveInfosGarlezoRequest : MonoBehaviour
{
	[HideInInspector]
	public string url;

	IEnumerator RetrieveInfosGarlezo()
	{
		Debug.Log("RetrieveInfosGarlezoRequest: " + url);
		
		WWW wwwMain = new WWW(url);
		yield return wwwMain;
		if (string.IsNullOrEmpty(wwwMain.error) && wwwMain.text.Contains("<GARLEZO>"))
		{
			SendMessageUpwards("UpdateInfosGarlezo", wwwMain.text, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	void Start()
	{
		StartCoroutine(RetrieveInfosGarlezo());
	}
}
