/*
 * Sets the sprite text once to the localized string for textID, then removes itself.
 */
using UnityEngine;

public class SetButtonText : MonoBehaviour {

	public SpriteText spriteText;
	public string textID;

	void Start ()
	{
		if ( LANG.manager != null )
		{
			spriteText.Text = LANG.manager.TEXT(textID);
		}

		Destroy(this);
	}
}
