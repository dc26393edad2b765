/*
 * Decides once, in Awake, whether the game runs in LD or HD mode from the screen width, and
 * exposes the result through a persistent single instance.
 */
using UnityEngine;


public class GameVersion : MonoBehaviour {
    [HideInInspector]
    public VERSION version;
	#region Singleton
	public static GameVersion manager;
	
	void Awake()
	{
        // Only a width of exactly 320 pixels selects LD; any other width, for example 640, selects
        // HD.
        if (Screen.width == 320)
		{
            version = VERSION.LD;
		}
		else
		{
			version = VERSION.HD;
		}

		// A duplicate destroys itself and the registered manager stays.
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
	}
    #endregion

    public enum VERSION {HD,LD}

    public bool isHD
    {
        get
        {
            return version == VERSION.HD?true:false;
        }
    }

    public bool isLD
    {
        get
        {
            return version == VERSION.LD?true:false;
        }
    }

}
