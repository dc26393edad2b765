/*
 * Shows the app version on the sprite text at start, if both the text and the settings manager
 * exist.
 */
using UnityEngine;

public class SetVersionText : MonoBehaviour {
	
	public SpriteText sprText;

	void Start () {
		if ( sprText != null && AppSettings.manager != null )
		{
			sprText.Text = AppSettings.manager.appVersion;
		}
	}
}
