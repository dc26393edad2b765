/*
 * Makes the object pop in and out repeatedly: Start records its scale, hides it and schedules
 * ScaleUp, then ScaleUp and ScaleDown schedule each other through Invoke. Update turns it, on the
 * horizontal plane only, to face along the line from the camera.
 */
using UnityEngine;
using System.Collections;

public class Phylactere : MonoBehaviour 
{
	public float duration;
	
	public float timeFirstFadeIn;
	public float durationFadedIn;
	public float durationBetweenTwoFades;
	
	public bool lookAtShooter = true;
	
	private Vector3 refScale;
	private IEnumerator ScaleUpCoroutine(float coefScale)
	{		
		// Overshoot curve: with coefScale 1.2, Asin(1/1.2) ≈ 0.985 and kPI ≈ 0.686, so the scale
		// peaks at 1.2 × refScale near k ≈ 0.73 and ends at exactly refScale; a coefScale below 1
		// makes Asin return NaN.
		float kPI = 1f - Mathf.Asin(1/coefScale)/Mathf.PI;
		float elapsedTime = 0f;
        while(elapsedTime < duration)
		{
			float k = Mathf.Clamp01(elapsedTime/duration);
			// Scale up quarter sinusoide
			transform.localScale = refScale * coefScale * Mathf.Sin(k*kPI*Mathf.PI);
			
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		// Valeur finale
		transform.localScale = refScale;
	}
	
	private IEnumerator ScaleDownCoroutine(float coefScale)
	{		
		float kPI = 1f - Mathf.Asin(1/coefScale)/Mathf.PI;
		float elapsedTime = 0f;
        while(elapsedTime < duration)
		{
			float k = 1 - Mathf.Clamp01(elapsedTime/duration);
			// Scale down quarter sinusoide
			transform.localScale = refScale*coefScale * Mathf.Sin(k*kPI*Mathf.PI);
			
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		// Valeur finale
		transform.localScale = Vector3.zero;
	}
	
	public void ScaleUp()
	{
		StopAllCoroutines();
		StartCoroutine(ScaleUpCoroutine(1.2f));
		Invoke("ScaleDown", durationFadedIn);
	}
	
	public void ScaleDown()
	{
		CancelInvoke();
		StopAllCoroutines();
		StartCoroutine(ScaleDownCoroutine(1.2f));
		// The pause is jittered by ±20%: with 3 s it falls between 2.4 and 3.6 s.
		Invoke("ScaleUp", durationBetweenTwoFades*(1 + (Random.value-0.5f)*2*0.2f));
	}
	
	// Use this for initialization
	void Start()
	{
		refScale = transform.localScale;
		transform.localScale = Vector3.zero;
		Invoke("ScaleUp", timeFirstFadeIn);
	}
	
	void Update()
	{
		if(lookAtShooter && Camera.main) // Look at cockpit
		{
			Vector3 vecShooter = transform.position - Camera.main.transform.position;
			// Zeroing y limits the rotation to a turn about the vertical axis.
			vecShooter.y = 0;
			vecShooter.Normalize();
			transform.LookAt(transform.position + vecShooter);
		}
	}
	
}
