/*
 * Floating score text that drifts up each frame, fades, turns to face the camera, and is destroyed
 * after duration seconds.
 */
using UnityEngine;
using System.Collections;

public class AnimatedScore : MonoBehaviour {
	
	public Color color;
	Color animColor;
	
	public string text;
	
	public float duration;
	
	public float speedY;
	
	public SpriteText spriteText;
	
	// Use this for initialization
	void Start () {
		animColor = color;
		spriteText.Text = text;
		
		StartCoroutine(Animate());
		
		Destroy(gameObject,duration);
	}
	
	IEnumerator Animate()
	{
		float time = 0;
		while(true)
		{	
			transform.Translate(Vector3.up*speedY*Time.deltaTime);
			
			float frac = time/duration;
			// Quadratic fade: at frac 0.5 alpha is 0.75, reaching 0 at frac 1.
			animColor.a = 1f - frac*frac;
			
			spriteText.SetColor(animColor);
			
			Vector3 lookAtPos = Camera.main.transform.position;
            transform.LookAt(2 * transform.position - lookAtPos);
			time += Time.deltaTime;
			yield return null;
		}
	}
	
	void OnDestroy()
	{
		StopAllCoroutines();
	}
}
