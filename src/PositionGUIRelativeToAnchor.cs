/*
 * Places the object at a corner, edge midpoint or centre of the orthographic GUI camera's view,
 * plus offset. It does this once in Start and then removes the component; the context menu runs
 * the same placement in the editor.
 */
using UnityEngine;

public class PositionGUIRelativeToAnchor : MonoBehaviour {
	
	public Camera cameraGUI;
	
	public enum ANCHOR {TopLeft, TopCenter, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomLeft, BottomCenter, BottomRight};
	public ANCHOR anchor;
	
	public Vector2 offset;
	
	public bool distanceInPixels;
	
	void Start() {
		PlaceAccordingConfiguration();
		Destroy(this);
	}
	
	[ContextMenu ("Place according configuration")]
	public void PlaceAccordingConfiguration() {
		if (!cameraGUI) cameraGUI = GameObject.Find("CameraGUI").camera;
		if (distanceInPixels) {
			// The view spans 2·orthographicSize units over Screen.height pixels: size 5 at 1000
			// pixels gives 0.01 units per pixel. The result overwrites offset.
			offset *= (cameraGUI.orthographicSize * 2f / Screen.height);
		}
		Vector3 pos = transform.localPosition;
		switch (anchor) {
		case ANCHOR.TopCenter:
		case ANCHOR.MiddleCenter:
		case ANCHOR.BottomCenter:
			pos.x = 0.0f + offset.x;
			break;
		case ANCHOR.TopLeft:
		case ANCHOR.MiddleLeft:
		case ANCHOR.BottomLeft:
			// Half the view width is orthographicSize × aspect.
			pos.x = -cameraGUI.orthographicSize * cameraGUI.aspect + offset.x;
			break;
		case ANCHOR.TopRight:
		case ANCHOR.MiddleRight:
		case ANCHOR.BottomRight:
			pos.x = cameraGUI.orthographicSize * cameraGUI.aspect + offset.x;
			break;
		}
		
		switch (anchor) {
		case ANCHOR.BottomLeft:
		case ANCHOR.BottomCenter:
		case ANCHOR.BottomRight:
			pos.y = -cameraGUI.orthographicSize + offset.y;
			break;
		case ANCHOR.MiddleCenter:
		case ANCHOR.MiddleLeft:
		case ANCHOR.MiddleRight:
			pos.y = 0.0f + offset.y;
			break;		
		case ANCHOR.TopLeft:
		case ANCHOR.TopCenter:
		case ANCHOR.TopRight:
			pos.y = cameraGUI.orthographicSize + offset.y;
			break;
		}
		transform.localPosition = pos;
	}
}
