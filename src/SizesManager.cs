/*
 * Returns GUI element sizes for the current screen version by looking them up in one of two arrays
 * filled in the inspector, indexed by the TYPE value.
 */
using UnityEngine;


public class SizesManager : MonoBehaviour {
	#region Singleton
	public static SizesManager manager;

    [System.Serializable]
    public class SizeGUI
    {
        public TYPE type;
        public Vector2 Size;
    }

    /// <summary>
    /// Each array must be ordered by TYPE, because the value of the enum is used as the index; for
    /// example, logoGarlezo is 2, so element 2 is read whatever its own type field says.
    /// </summary>
    public SizeGUI[] GUISizes_HD;
    public SizeGUI[] GUISizes_LD;

    public string INDEX = "buttonMenu,buttonGarlezo,logoGarlezo,bestScoresScroll,facebookLogo";

	
	void Awake()
	{
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
			
	}
	#endregion


	/// <summary>
	/// Checked on each call, so GameVersion.manager must exist before any size is read.
	/// </summary>
	bool isHD {
		get {
			return GameVersion.manager.isHD;
		}
	}

    public float SizeY(TYPE type)
    {
        if (isHD) return GUISizes_HD[(int)type].Size.y;
        return GUISizes_LD[(int)type].Size.y;
    }

    public float SizeX(TYPE type)
    {
        if (isHD) return GUISizes_HD[(int)type].Size.x;
        return GUISizes_LD[(int)type].Size.x;
    }
    
    public Vector2 Size(TYPE type)
    {
        if (isHD) return GUISizes_HD[(int)type].Size;
        return GUISizes_LD[(int)type].Size;
    }

    /// <summary>
    /// Start and Update register this instance again only if no manager is left.
    /// </summary>
    void Start()
    {
        if (!manager) manager = this;
    }

    void Update()
    {
        if (!manager) manager = this;
    }

    /// <summary>
    /// Ten values, numbered 0 to 9; a value past the end of the active array throws when requested.
    /// </summary>
    public enum TYPE { buttonMenu, buttonGarlezo, logoGarlezo, bestScoresScroll, facebookLogo, option1, option2, option3, option4, option5 };

}
