using UnityEngine;

/// <summary>
/// Makes the sprite's alpha swing between minAlpha and maxAlpha with sin(time); destroying the component stops it.
/// </summary>
public class SpriteColorSin : MonoBehaviour {

	public float speed;
	public float minAlpha;
	public float maxAlpha;

	void Update () {
		Color c = renderer.material.color;
		c.a = minAlpha + (Mathf.Sin(speed*Time.time)+1)*0.5f*(maxAlpha-minAlpha);
		renderer.material.color = c;
	}
}
