// Test helpers: a fresh game world built by the start's own scene builders, in a folder of its own.
using System;
using System.IO;
using System.Net;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	public const string Offline = "http://127.0.0.1:1";

	// Boots the game as the start does; with no server given, every request fails (no network).
	public static string Start(string server = Offline)
	{
		string dir = Path.Combine(Path.GetTempPath(), "basket-tests", Guid.NewGuid().ToString("N"));
		GameWorld.Start(dir, server);
		Application.openedURLs.Clear();
		return dir;
	}

	// The game's servers stand-in on a free local port; stop it with listener.Stop().
	public static HttpListener Server(out string url)
	{
		System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		url = "http://127.0.0.1:" + port;
		return GameServer.StartInBackground(port.ToString());
	}

	public static void Run(float seconds)
	{
		GameWorld.Run(seconds);
	}

	// Runs until the condition holds (or fails the test after maxSeconds of game time).
	public static void RunUntil(Func<bool> condition, float maxSeconds = 30)
	{
		for (float t = 0; !condition(); t += Host.frameTime)
		{
			Assert.True(t < maxSeconds, "condition not met in time");
			GameWorld.Run(Host.frameTime);
		}
	}

	public static void ToMenu()
	{
		RunUntil(() => Application.loadedLevelName == "Menu");
		Run(0.5f);
	}

	// The game scene as a tap on a level of the menu opens it, for the current player.
	public static void ToGame(int level = 0, int difficulty = 1, string player = "Ann")
	{
		ToMenu();
		PlayerPrefs.SetString("PLAYERS", ";" + player);
		PlayerPrefs.SetString("CURRENTPLAYER", player);
		PlayerPrefs.SetInt("DIFFICULTY", difficulty);
		PlayerPrefs.SetInt("LEVEL_START", level);
		PlayerPrefs.SetInt("LEVEL", level);
		Application.LoadLevel(Application.loadedLevel + 1);
		Run(1.5f);
	}

	// Taps the intro's Start button and closes the help panel: the first shot waits for a swipe.
	public static void StartShooting()
	{
		Tap("Start");
		Run(0.5f);
		if (GameObject.Find("HelpOK") != null)
			Tap("HelpOK");
		Run(0.5f);
	}

	public static void Tap(string name)
	{
		Program.Tap(name);
	}

	// A swipe from the ball towards the basket, dy pixels long.
	public static void Swipe(float dx, float dy)
	{
		Vector3 ball = Camera.main.WorldToScreenPoint(GameObject.Find("Basketball").transform.position);
		Input.Swipe(new Vector2(ball.x, ball.y), new Vector2(ball.x + dx, ball.y + dy));
	}

	public static void NoErrors()
	{
		Assert.Empty(Host.errors);
	}
}
