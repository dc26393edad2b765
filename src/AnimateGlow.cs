/*
 * Pulses the alpha of materialToAnimate's _Color between minAlpha and maxAlpha each frame,
 * following |sin(speed × time)|.
 */
using UnityEngine;

public class AnimateGlow : MonoBehaviour {
	
	public Material materialToAnimate;
	
	public float speed;
	public float maxAlpha;
	public float minAlpha;

	// Update is called once per frame
	void Update () {
		Color myColor = materialToAnimate.GetColor("_Color");
		myColor.a = minAlpha + Mathf.Abs(Mathf.Sin(speed*Time.time))*(maxAlpha-minAlpha) ;
		materialToAnimate.SetColor("_Color",myColor);
		
	}
}
