/*
 * Moves the object upward while fading the text from opaque to clear over duration seconds, then
 * destroys it.
 */
using UnityEngine;
using System.Collections;

public class SlideAndFadeOut : MonoBehaviour
{
	public float moveSpeed;
	public float duration;
	public SpriteText sprTxt;

	private IEnumerator Animate (){
		float elapsedTime = 0f;
		while (elapsedTime < duration) {
			// Halfway through duration alpha is 0.5, so the text is half transparent.
			float alpha = elapsedTime/duration;
			sprTxt.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f-alpha));
			transform.position += Vector3.up*moveSpeed*Time.deltaTime;
			
			elapsedTime += Time.deltaTime;
			yield return null;
		}

		Destroy(gameObject);
	}

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Animate());
	}
}
