/*
 * Init plays the idle animation and restores the position; AnimatePanel stops it and flies the
 * panel upward for 4 seconds, then tells ShooterManager the humor animation ended.
 */
using UnityEngine;
using System.Collections;

public class MoonPanel : MonoBehaviour
{
	public bool animPlaying = false;
	
	private Vector3 initPos = Vector3.zero;
	
	public void Init()
	{
		StopAllCoroutines();
		animation.Play();
		animPlaying = false;
		// Zero means Start has not yet recorded the starting position.
		if(initPos != Vector3.zero)
			transform.position = initPos;
	}
	
	private void AnimatePanel()
	{
		if(SoundsManager.manager)
			SoundsManager.manager.PlaySound("BASKET_MOON_FLY");
		animation.Stop();
		Debug.Log("AnimatePanel");
		transform.position = initPos;
		StartCoroutine(Animate());
		animPlaying = true;
	}
	
	IEnumerator Animate()
	{
		float time = 0f;
		Vector3 v = Vector3.up * 0.5f;
		while(time < 4f)
		{
			transform.position += v * Time.deltaTime;
			// Speed grows by 0.1 each frame, not each second, so the climb is faster at higher
			// frame rates.
			v += Vector3.up * 0.1f;
			time += Time.deltaTime;
			yield return null;
		}
		ShooterManager.manager.SendMessage("HumorAnimEnded");
		animation.enabled = true;
		animPlaying = false;
	}
		
	private void Start()
	{
		initPos = transform.position;
		Init();
	}
}
