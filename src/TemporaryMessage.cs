using UnityEngine;

/// <summary>
/// Shows text on its SpriteText for duration seconds, then removes itself. Both are set right after Instantiate.
/// </summary>
public class TemporaryMessage : MonoBehaviour {

	[HideInInspector]
	public string text;
	[HideInInspector]
	public float duration;

	void Start () {
		GetComponent<SpriteText>().Text = text;
		Destroy(gameObject, duration);
	}
}
