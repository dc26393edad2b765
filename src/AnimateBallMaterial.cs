using UnityEngine;

public class AnimateBallMaterial : MonoBehaviour {

	Color color1;
	Color color2;

	// Use this for initialization
	void Start () {
		color1 = Color.white;
		color2 = new Color(1,0.5f,0.5f);
	}
	
	void OnDestroy()
	{
		renderer.material.color = color1;
	}
	
	// Update is called once per frame
	void Update () {
		// The sine is mapped to 0..1, pulsing between white and pink about once per second.
		Color c = Color.Lerp(color1,color2,(Mathf.Sin(Time.time*6)+1)*0.5f);
		renderer.material.SetColor("_Color",c);
	}
}
