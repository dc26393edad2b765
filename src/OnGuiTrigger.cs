using UnityEngine;

/// <summary>
/// One OnGUI for scripts that draw without an OnGUI of their own: every delegate added here is
/// called from it. Kept between scenes; made at the first AddDelegate if no scene holds one.
/// </summary>
public class OnGuiTrigger : MonoBehaviour {

	// Singleton
	protected static OnGuiTrigger manager;

	// === fields ===
	protected System.Action onGuiDelegates;

	// === methods ===
	public static void AddDelegate(System.Action onGui) {
		if (manager == null) {
			new GameObject("OnGuiTrigger").AddComponent<OnGuiTrigger>();
		}
		manager.onGuiDelegates += onGui;
	}

	public static void RemoveDelegate(System.Action onGui) {
		// Removing a delegate that is not there does nothing
		if (manager != null) {
			manager.onGuiDelegates -= onGui;
		}
	}

	// === custom Mono methods ===
	protected void Awake() {
		if (manager == null) {
			manager = this;
		} else {
			Destroy(this);
			return;
		}

		// Shared between scenes
		DontDestroyOnLoad(this.gameObject);
	}

	protected void OnGUI() {
		if (this.onGuiDelegates != null) {
			this.onGuiDelegates();
		}
	}
}
