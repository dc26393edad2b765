using UnityEngine;

/// <summary>
/// Immediate-mode popup listing catalog items, scrolled by filtered accelerometer tilt.
/// </summary>
public class CatalogPopup : MonoBehaviour
{
	public string 				urlGarlezo;							//base url of garlezo from logo
	public Texture2D			logoGarlezo;							//logo of the app, will fetch from server next time
	
	public GUIStyle				guiStyleGame;						//gui style for games displayed
	public GUIStyle 			guiStyleButton;						//gui style for buttons
	public GUIStyle 			guiStyleArea;						//gui style for areas
	public GUIStyle 			guiStyleText;						//gui style for labels
	public GUIStyle 			guiStyleEmpty;						//gui style for empty
	
	public GUIStyle 			guiStyleScrollView;					//gui style for scollView
	public GUIStyle 			guiStyleScrollbar;					//gui style for scrollbar
	public GUIStyle 			guiStyleScrollbarBckg;				//gui style for scrollbar

	public GUISkin				guiSkin;							//skin
	public int					spaceBetweenGames;					//space between games

	//scrolling
	float AccelerometerUpdateInterval;								//accelerometer values
	public float LowPassKernelWidthInSeconds;						//parameters for the low pass filter for accelerometer
	private float LowPassFilterFactor;								//parameters for the low pass filter for accelerometer
	private Vector3 lowPassValue;									//parameters for the low pass filter for accelerometer
	Vector2 scrollPosition;											//active scroll position

	//--------------------------------------------------------------------SCROLLING-------------------------------------------	

	/**
	 * Get low pass value of accelerometer (for mooooooth scrolling)
	 */
	Vector3 LowPassFilterAccelerometer()
	{
		lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
		return lowPassValue;
	}

	//--------------------------------------------------------------------INIT-------------------------------------------	

	void Start ()
	{
		guiStyleGame.font = FontManager.manager.fontMedium;
		guiStyleButton.font = FontManager.manager.fontBig;
		
		AccelerometerUpdateInterval = 1.0f / 60.0f;
		// Per-frame blend weight; with a 0.5 s kernel it is (1/60)/0.5 ≈ 0.033, and a zero width
		// gives infinity.
		LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
		lowPassValue = Input.acceleration;
	}

	//--------------------------------------------------------------------DRAW-------------------------------------------	

	void Update ()
	{
		// Advanced once per frame in Update rather than in OnGUI, which can run several times per
		// frame.
		lowPassValue = LowPassFilterAccelerometer();
	}
	
	void OnGUI ()
	{
		GUISkin tempSkin = GUI.skin;
		GUI.skin = guiSkin;
		
		// Both fractions are fixed at 1, so the area spans the full height and width is the screen
		// width clamped to 320..500.
		float pourList=1, pourPictures=1;
		
		//get actual width
		float width = Mathf.Clamp(pourList*Screen.width, 320, 500);
		
		//area to draw in
		GUILayout.BeginArea(new Rect((Screen.width-width)/2, Screen.height*(1.0f-pourPictures)/2, width, Screen.height*pourPictures), guiStyleArea);
		GUILayout.BeginVertical();
		{
			
			GUILayout.Space(5*Screen.height/480.0f);
			
			//garlezo logo
			if(GarlezoManager.manager.activateGarlezo)
			{
				if (GUILayout.Button(new GUIContent(logoGarlezo), guiStyleArea, GUILayout.Height((Screen.width>Screen.height?50:70)*Screen.height/480.0f)))
				{
					if(GarlezoManager.manager.squeezeMenuPopup) GarlezoManager.manager.OpenWebGarlezo(urlGarlezo);
					else GarlezoManager.manager.OpenMenuPopup(urlGarlezo);
				}
				
				GUILayout.Space(5*Screen.height/480.0f);
			}
		
			//scrollbar
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				
				if(Screen.height > Screen.width)
				{
					// Each frame the position drifts toward tilt.y*50 ahead at rate deltaTime*8,
					// so tilting scrolls the stacked items continuously.
					scrollPosition = GUILayout.BeginScrollView (Vector3.Lerp(scrollPosition, scrollPosition + new Vector2(0, lowPassValue.y)*50, Time.deltaTime*8), GUILayout.Width(width));
				} else
				{
					scrollPosition = GUILayout.BeginScrollView (Vector3.Lerp(scrollPosition, scrollPosition + new Vector2(lowPassValue.y, 0)*50, Time.deltaTime*8), GUILayout.Width(width));
					// In landscape the items are laid out in a row; this must be paired with the
					// matching EndHorizontal below.
					GUILayout.BeginHorizontal();
				}
					
					GUILayout.FlexibleSpace();
					//each game is drawn from the catalog
					for(int i=0; i<1; i++)
					{
					for(int g=0; g<CatalogManager.manager.catalog.Count; g++)
					{
		                if(CatalogManager.manager.catalog[g].texture != null)
						{
							if(CatalogManager.manager.catalog[g].texture.width > CatalogManager.manager.catalog[g].texture.height)
							{
								// Wide pictures put text underneath, tall ones put text beside the
								// image.
								guiStyleGame.imagePosition = ImagePosition.ImageAbove;
							} else
							{
								guiStyleGame.imagePosition = ImagePosition.ImageLeft;	
							}			
			                if (GUILayout.Button(new GUIContent("\n"+CatalogManager.manager.catalog[g].description+"\n\n"+LANG.manager.TEXT("CLICK_HERE")+"\n",
			                                                	CatalogManager.manager.catalog[g].texture), guiStyleGame))
							{
			                    Application.OpenURL(CatalogManager.manager.catalog[g].urlMarket);
							}
						} else
						{
			                if (GUILayout.Button(new GUIContent("\n"+CatalogManager.manager.catalog[g].name+"\n\n"+CatalogManager.manager.catalog[g].description+"\n\n"+LANG.manager.TEXT("CLICK_HERE")+"\n"),
			                                                	guiStyleGame))
							{
		                    	Application.OpenURL(CatalogManager.manager.catalog[g].urlMarket);
							}
						}
					}
					}
					GUILayout.FlexibleSpace();
				
				// Same condition as the BeginHorizontal above, a square screen included.
				if(Screen.width >= Screen.height)
				{
					GUILayout.EndHorizontal();
				}
				
				GUILayout.FlexibleSpace();
				GUILayout.EndScrollView();
				
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			

			//back to main menu
			GUILayout.Space(10*Screen.height/480.0f);
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if (GUILayout.Button(new GUIContent(LANG.manager.TEXT("MENU")), guiStyleButton, GUILayout.MinWidth(GameVersion.manager.isHD?200:150), GUILayout.MinHeight(GameVersion.manager.isHD?60:40)))
				{
					Destroy(gameObject);
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		// Restores the previous skin so other OnGUI code is unaffected.
		GUI.skin = tempSkin;
	}	
}
