using UnityEngine;

/// <summary>
/// The swipe hint: while active, the finger slides forth by slideOffset in duration seconds, again and again.
/// </summary>
public class SlidingForthFingerTip : MonoBehaviour {

	public Vector3 slideOffset = Vector3.up;
	public float duration = 1f;
	private Vector3 startPos;
	private float elapsedTime;

	void Awake () {
		startPos = transform.localPosition;
	}

	void OnEnable () {
		elapsedTime = 0f;
	}

	void Update () {
		elapsedTime = (elapsedTime + Time.deltaTime) % duration;
		transform.localPosition = startPos + slideOffset * (elapsedTime / duration);
	}
}
