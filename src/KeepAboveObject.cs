using UnityEngine;

public class KeepAboveObject : MonoBehaviour
{
	public Transform target;
	public Vector3 posOffset;
	public bool yAbsolute = false;

	public bool destroyProjectorIfAndroidPlatform = true;

	void Start ()
	{
		// With the default true the object removes itself at start, so LateUpdate runs only when
		// the flag is off.
		if (destroyProjectorIfAndroidPlatform) { Destroy(gameObject); }
	}

	void LateUpdate ()
	{
		if (target)
		{
			Vector3 pos = target.position + posOffset;
			// yAbsolute pins height to the offset's y instead of following the target.
			if (yAbsolute) { pos.y = posOffset.y; }
			transform.position = pos;
			transform.LookAt(target);
		}
	}
}
