/*
 * Fetches url once started. Only if the reply has no error and contains <GARLEZO> is its text sent
 * upward as UpdateConfigGarlezo; the object destroys itself in either case.
 */
using System;
using System.Collections;
using UnityEngine;

public class RetrieveConfigGarlezoRequest : MonoBehaviour
{
	[HideInInspector]
	public string url;

	IEnumerator RetrieveConfigGarlezo()
	{
		Debug.Log("RetrieveConfigGarlezoRequest: " + url);
		
		WWW wwwMain = new WWW(url);
		yield return wwwMain;
		if (string.IsNullOrEmpty(wwwMain.error) && wwwMain.text.Contains("<GARLEZO>"))
		{
			SendMessageUpwards("UpdateConfigGarlezo", wwwMain.text, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	void Start()
	{
		StartCoroutine(RetrieveConfigGarlezo());
	}
}
