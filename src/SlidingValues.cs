using UnityEngine;

/// <summary>
/// Singleton lookup table of evenly spaced values between menuSlideStart and menuSlideEnd.
/// </summary>
public class SlidingValues : MonoBehaviour
{
	
	//for menu slide
	public static	SlidingValues manager;
	private 		float[] menuSlideValues;		//store values
	public int		menuSlideNValues;				//number of values to store
	public float	menuSlideStart;					//first value in tab
	public float	menuSlideEnd;					//last value in tab
	
	//--------------------------------------------------------------------GET-SET-------------------------------------------	

	//look through the tab, return the associated value
	public float getSlideValue (float k){
		// k is expected in 0..1; with 10 values, k=0.55 maps to index 5 and out-of-range k clamps
		// to the end entries.
		return menuSlideValues[Mathf.Clamp((int)(k*menuSlideNValues),0,menuSlideNValues-1)];
	}
	
	//--------------------------------------------------------------------INIT-------------------------------------------	
	
	/**
	 * Initialize the values for the slider
	 */
	void InitGUISlideValues() {
		menuSlideValues = new float[menuSlideNValues];
		
		for(int i=0; i<menuSlideNValues; i++)
		{
			// With one value this divides 0 by 0, giving NaN.
			menuSlideValues[i] = Mathf.Lerp(menuSlideStart, menuSlideEnd, (float)i/(menuSlideNValues-1));
		}
	}

	// Use this for initialization

	void Awake(){
		if(!manager){		
			manager = this;
			DontDestroyOnLoad(gameObject);
		}else
			Destroy(gameObject);
		
		// Runs even on a duplicate that is being destroyed.
		InitGUISlideValues();
	}
}
