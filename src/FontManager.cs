/*
 * Keeps one persistent instance that hands out five font sizes, choosing on every read between the
 * HD and LD sets of assigned fonts according to the shared GameVersion setting.
 */
using UnityEngine;

public class FontManager : MonoBehaviour {	
	#region Singleton
	public static FontManager manager;
	public Font fontSmall_HD;
	public Font fontSmallPlus_HD;
	public Font fontMedium_HD;
	public Font fontMediumPlus_HD;
	public Font fontBig_HD;

	public Font fontSmall_LD;
	public Font fontSmallPlus_LD;
	public Font fontMedium_LD;
	public Font fontMediumPlus_LD;
	public Font fontBig_LD;
	
	/// <summary>
	/// The first instance registers itself and survives scene loads; any later copy destroys its
	/// own object.
	/// </summary>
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

	public Font fontSmall {
		get {
			return isHD?fontSmall_HD:fontSmall_LD;
		}
	}

	public Font fontSmallPlus {
		get {
			return isHD?fontSmallPlus_HD:fontSmallPlus_LD;
		}
	}

	public Font fontMedium {
		get {
			return isHD?fontMedium_HD:fontMedium_LD;
		}
	}

	public Font fontMediumPlus {
		get {
			return isHD?fontMediumPlus_HD:fontMediumPlus_LD;
		}
	}

	public Font fontBig {
		get {
			return isHD?fontBig_HD:fontBig_LD;
		}
	}


	/// <summary>
	/// Read on each property access, so GameVersion.manager must exist before any font is
	/// requested.
	/// </summary>
	bool isHD {
		get {
			return GameVersion.manager.isHD;
		}
	}

	bool isLD {
		get {
			return GameVersion.manager.isLD;
		}
	}
	
	public string HD = "------------------------------------------------";
	public string LD = "------------------------------------------------";
}
