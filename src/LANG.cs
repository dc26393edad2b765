using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Localisation singleton. The texts of the current language are read from Data/LANG_&lt;lang&gt;.txt next to
/// the game assembly, one KEY=text per line.
/// </summary>
public class LANG : MonoBehaviour {

	// Its name is the language code sent to the servers.
	public enum LANGUAGE {
		EN
	}

	public static LANG manager;

	public LANGUAGE lang = LANGUAGE.EN;

	// Number formatting of the texts ("N0" gives 1,234).
	public CultureInfo cultureInfo = CultureInfo.InvariantCulture;

	private Dictionary<string,string> texts = new Dictionary<string,string>();

	// An unknown key is shown as is.
	public string TEXT(string id)
	{
		string text;
		return texts.TryGetValue(id, out text) ? text : id;
	}

	void Awake()
	{
		if (manager)
		{
			Destroy(gameObject);
			return;
		}
		manager = this;
		DontDestroyOnLoad(gameObject);

		string path = Path.Combine(Path.GetDirectoryName(typeof(LANG).Assembly.Location), "Data", "LANG_" + lang + ".txt");
		foreach (string line in File.ReadAllLines(path))
		{
			int i = line.IndexOf('=');
			if (i > 0)
				texts[line.Substring(0, i)] = line.Substring(i + 1);
		}
	}
}
