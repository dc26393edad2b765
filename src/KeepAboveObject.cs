using UnityEngine;

public class KeepAboveObject : MonoBehaviour
{
	public Transform target;
	public Vector3 posOffset;
	public bool yAbsolute = false;

	public bool destroyProjectorIfAndroidPlatform = true;

	void Start ()
	{
		// On Android, with the default true, the object removes itself at start, so LateUpdate
		// runs only when the flag is off.
#if UNITY_ANDROID
		if (destroyProjectorIfAndroidPlatform) { Destroy(gameObject); }
#endif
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
