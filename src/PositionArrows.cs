using UnityEngine;

/// <summary>
/// Moves the arrows apart or together so they keep their place at screen edges for aspect ratios
/// other than refScreenRatio.
/// </summary>
public class PositionArrows : MonoBehaviour
{
	public Transform	leftArrow;
	public Transform	rightArrow;
	
	public float		refScreenRatio;							//the ratio that the fullscreen images were made for 

	// Use this for initialization
	void Start ()
	{
		float arrowsDistHalf = (rightArrow.localPosition.x-leftArrow.localPosition.x)/2.0f;
		
		// At 16:9 with a 4:3 reference the factor is 1.778/1.333-1 ≈ 0.333, so each arrow shifts a
		// third of the half-gap.
		float diffRatio = arrowsDistHalf*((float)Screen.width/(float)Screen.height/refScreenRatio-1.0f); //extra horizontal distance that images prevent from being seen in reference
		
		leftArrow.localPosition += new Vector3(-diffRatio, 0, 0);
		rightArrow.localPosition += new Vector3(diffRatio, 0, 0);
		
		Destroy(this);
	}
}
