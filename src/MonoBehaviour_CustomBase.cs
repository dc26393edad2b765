using UnityEngine;

/// <summary>
/// Base of the ad and store components. Declares no Unity messages, so the subclasses keep their own.
/// </summary>
public class MonoBehaviour_CustomBase : MonoBehaviour {

	private Transform cachedTransform;

	// Cached on first read, so it works right after Instantiate without any Awake in the base.
	public Transform _transform {
		get {
			if (cachedTransform == null)
				cachedTransform = transform;
			return cachedTransform;
		}
	}
}
