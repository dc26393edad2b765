/*
 * Popup built by GarlezoManager.OpenMenuPopup. Start shows its text and removes the Garlezo
 * button's parent when no display name is set. The Garlezo button opens urlGarlezo through the
 * manager, and the popup removes itself after 10 seconds.
 */
using UnityEngine;

public class GarlezoMenuPopup : MonoBehaviour {
	
	public SpriteText labelSpriteText;

	public SpriteText textButtonGarlezo;

	[HideInInspector]public string urlGarlezo;
	[HideInInspector] public string garlezoDisplayName;
	[HideInInspector] public string text;


	// Use this for initialization
	void Start () 
	{
        labelSpriteText.Text = text;

        if (string.IsNullOrEmpty(garlezoDisplayName))
        {
            Destroy(textButtonGarlezo.transform.parent.gameObject);
        }
        else
        {
            textButtonGarlezo.Text = garlezoDisplayName;
        }

        Destroy(gameObject, 10);
	}

    void MenuButtonHasBeenHit()
    {
        Destroy(gameObject);
    }

	void GarlezoButtonHasBeenHit()
	{
		GarlezoManager.manager.OpenWebGarlezo(urlGarlezo);
	}

}
