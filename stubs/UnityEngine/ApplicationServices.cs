// Stand-in for Unity's Application services (the scene part is in Application.cs): OpenURL prints and records the
// URL (no browser here), Quit asks the host to stop, the data folders are set by the host; the platform is Android.
// Also RuntimePlatform, NetworkReachability and SystemLanguage.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public partial class Application
	{
		// Every URL OpenURL was given, in order.
		public static readonly List<string> openedURLs = new List<string>();

		public static string persistentDataPath { get; set; } = System.IO.Directory.GetCurrentDirectory();
		public static string dataPath { get; set; } = System.IO.Directory.GetCurrentDirectory();
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = OsLanguage();
		public static int targetFrameRate { get; set; } = -1;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The language of this machine's culture, English when it is not one of the listed ones.
		static SystemLanguage OsLanguage()
		{
			SystemLanguage language;
			string name = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
			return System.Enum.TryParse(name, out language) ? language : SystemLanguage.English;
		}

		public static void OpenURL(string url)
		{
			System.Console.WriteLine("OpenURL: " + url);
			openedURLs.Add(url);
		}

		public static void Quit()
		{
			Host.quit = true;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXWebPlayer, WindowsWebPlayer, IPhonePlayer, Android, PS3, XBOX360 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}
}
