/*
 * When the flag is set, loads the next scene by build index at the end of the first frame,
 * checking the flag again first so it can be cleared in between.
 */
using UnityEngine;
using System.Collections;

public class LoadNextLevelAfterStart: MonoBehaviour
{
	public bool loadNextLevelAfterStart = true;
	
	protected void Start()
	{
		if ( loadNextLevelAfterStart )
		{
			StartCoroutine(LoadNextLevel_Coroutine());
		}
	}
	
	protected IEnumerator LoadNextLevel_Coroutine()
	{
		yield return new WaitForEndOfFrame();
		
		if ( loadNextLevelAfterStart )
		{
			Application.LoadLevel(Application.loadedLevel+1);
		}
	}
}
