// The start of the game: does Unity's part (scenes in build order, frames) and reads the player's input as typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class GameWorld
{
	// A fresh world: the game's scenes in build order, its resources, saved data under dir; then the first scene loads.
	public static void Start(string dir, string serverBase)
	{
		server = serverBase;
		dir = System.IO.Path.GetFullPath(dir);
		Directory.CreateDirectory(System.IO.Path.Combine(dir, "data"));
		// A world that ran before is closed first, so its scripts let go of the plugins' events (OnDestroy).
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			if (go.transform.parent == null)
				UnityEngine.Object.Destroy(go);
		Host.Frame();
		Host.Reset(System.IO.Path.Combine(dir, "playerprefs.txt"), System.IO.Path.Combine(dir, "data"));
		Screen.SetResolution(480, 800);
		ShooterManager.eventsHaveBeenSetup = false;
		// A quit (OnApplicationQuit) ended only the world that ran before.
		typeof(Ad).GetField("isShuttingDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		marketPopup = null;
		stars = null;
		Host.RegisterScene(0, "Boot", BuildBootScene);
		Host.RegisterScene(1, "Ads", BuildAdsScene);
		Host.RegisterScene(2, "Boot3", BuildBootScene2);
		Host.RegisterScene(3, "Menu", BuildMenuScene);
		Host.RegisterScene(4, "Game", BuildGameScene);
		Application.LoadLevel(0);
		Host.Frame();
		UrbanAirshipAndroid.RegisterDevice();
		RegisterLevels();
	}

	// Lets the game run for some seconds of its time; while a request to a server is out, frames also take real time.
	public static void Run(float seconds)
	{
		for (int i = (int)Math.Ceiling(seconds / Host.frameTime - 1e-4); i > 0 && !Host.quit; i--)
		{
			if (WWW.pending > 0)
				System.Threading.Thread.Sleep((int)(Host.frameTime * 1000));
			Host.Frame();
		}
	}
}

public static class Program
{
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static int Main(string[] args)
	{
		string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "run";
		string server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8642";
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		GameWorld.Start(dir, server);
		GameWorld.Run(1f);
		string line;
		while (!Host.quit && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		PlayerPrefs.Save();
		return 0;
	}

	static float F(string s)
	{
		return float.Parse(s, inv);
	}

	public static void Command(string[] c)
	{
		switch (c[0])
		{
		case "wait":
			GameWorld.Run(F(c[1]));
			break;
		case "swipe":
			Input.Swipe(new Vector2(F(c[1]), F(c[2])), new Vector2(F(c[3]), F(c[4])));
			GameWorld.Run(0.5f);
			break;
		case "touch":
			Input.Tap(new Vector2(F(c[1]), F(c[2])));
			GameWorld.Run(0.3f);
			break;
		case "tap":
			Tap(c[1]);
			GameWorld.Run(0.3f);
			break;
		case "type":
			Find<UITextField>(c[1]).Text = string.Join(" ", c.Skip(2));
			break;
		case "click":
			GUI.Press(string.Join(" ", c.Skip(1)));
			GameWorld.Run(0.1f);
			break;
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), c[1]));
			GameWorld.Run(0.2f);
			break;
		case "screen":
			Console.Write(Screen());
			break;
		case "where":
			Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(c[1]).transform.position);
			Console.WriteLine(c[1] + " at " + ((int)p.x) + " " + ((int)p.y));
			break;
		case "quit":
			Host.quit = true;
			break;
		default:
			Console.WriteLine("unknown command: " + c[0]);
			break;
		}
	}

	// The active control of that object name, or else the one showing that text (a list item).
	static T Find<T>(string name) where T : Component
	{
		UnityEngine.Object[] all = UnityEngine.Object.FindObjectsOfType(typeof(T));
		foreach (T t in all)
			if (t.name == name)
				return t;
		foreach (T t in all)
			if (t is UIControl && ((UIControl)(Component)t).Text == name)
				return t;
		throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
	}

	public static void Tap(string name)
	{
		Find<UIControl>(name).Tap();
	}

	// What the screen shows: the scene, the active texts and the controls that can be tapped.
	public static string Screen()
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		s.AppendLine("scene: " + Application.loadedLevelName);
		foreach (SpriteText t in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>().OrderBy(t => t.name))
			if (!string.IsNullOrEmpty(t.Text) && t.Text.Trim().Length > 0)
				s.AppendLine("  text " + t.name + ": " + t.Text.Replace("\n", " / "));
		foreach (UITextField t in UnityEngine.Object.FindObjectsOfType(typeof(UITextField)))
			s.AppendLine("  field " + t.name + ": " + t.Text);
		foreach (TemporaryMessage t in UnityEngine.Object.FindObjectsOfType(typeof(TemporaryMessage)))
			s.AppendLine("  message: " + t.text);
		string controls = string.Join(" ", UnityEngine.Object.FindObjectsOfType(typeof(UIControl)).Cast<UIControl>()
			.Select(b => string.IsNullOrEmpty(b.Text) || b is UITextField ? b.name : b.name + "[" + b.Text.Replace("\n", " / ") + "]").OrderBy(n => n));
		if (controls.Length > 0)
			s.AppendLine("  controls: " + controls);
		if (GUI.buttons.Count > 0)
			s.AppendLine("  on-screen buttons: " + string.Join(" | ", GUI.buttons.Select(b => System.Text.RegularExpressions.Regex.Replace(b.Trim(), @"\s*\n\s*", " / ")).Where(b => b.Length > 0)));
		return s.ToString();
	}
}
