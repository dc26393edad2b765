/*
 * Steps a scroll list left or right at a set speed when its handlers run, and on start removes
 * both arrows and its own object, optionally widening the list to the GUI camera's view.
 */
using UnityEngine;

public class ManageArrowClick : MonoBehaviour
{
	public UIScrollList scrollList;

	public Transform leftArrow;
	public Transform rightArrow;
	
	public float scrollSpeed;

	public bool rescaleViewableAreaX;

	// Use this for initialization
	void Start ()
	{
		Destroy(leftArrow.gameObject);
		Destroy(rightArrow.gameObject);
		Destroy(this.gameObject);
		
		if(rescaleViewableAreaX)
		{
			Camera cameraGUI = GameObject.Find("CameraGUI").camera;
			// Orthographic size is half the view height, so size times aspect times two gives the
			// full view width.
			scrollList.viewableArea = new Vector2(cameraGUI.orthographicSize*cameraGUI.aspect*2.0f, scrollList.viewableArea.y);
		}
	}

	void LeftArrowHasBeenClicked ()
	{
		if(scrollList.Count > 0 && scrollList.ScrollPosition > 0)
		{
			// Turns speed into a fraction of the content per second: 200 over extents 1000 gives
			// 0.2.
			float speed = scrollSpeed/scrollList.ContentExtents;
			scrollList.ScrollListTo(Mathf.Clamp01(scrollList.ScrollPosition-speed*Time.deltaTime));
		}
	}

	void RightArrowHasBeenClicked ()
	{
		if(scrollList.Count > 0 && scrollList.ScrollPosition < 1.0f)
		{
			float speed = scrollSpeed/scrollList.ContentExtents;
			scrollList.ScrollListTo(Mathf.Clamp01(scrollList.ScrollPosition+speed*Time.deltaTime));
		}
	}
}
