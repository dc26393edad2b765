/*
 * Posts one score by fetching url once started. A reply with no error that contains <GARLEZO> goes
 * upward as UpdateScoreGarlezo; anything else sends lateScore upward as StoreLateScoreGarlezo. The
 * object destroys itself either way.
 */
using System;
using System.Collections;
using UnityEngine;

public class UpdateScoreGarlezoRequest : MonoBehaviour
{
	[HideInInspector]
	public string url;
	[HideInInspector]
	public ManageLateScores.LateScore lateScore;

	IEnumerator PostScoreToGarlezo()
	{
		Debug.Log("UpdateScoreGarlezoRequest: " + url);
		
		WWW wwwMain = new WWW(url);
		yield return wwwMain;
		// A score the server did not take is kept to be sent again later.
		if (string.IsNullOrEmpty(wwwMain.error) && wwwMain.text.Contains("<GARLEZO>"))
		{
			SendMessageUpwards("UpdateScoreGarlezo", wwwMain.text, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			SendMessageUpwards("StoreLateScoreGarlezo", lateScore, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	void Start()
	{
		StartCoroutine(PostScoreToGarlezo());
	}
}
