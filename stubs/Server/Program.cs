// Stand-in for the game's servers (score service, catalog, parameters, ads, tracking, push token):
// listens on 127.0.0.1 only and answers each GET path with a file from replies/.
// The path maps to a file name: "/garlezo/access" -> "garlezo_access" (any extension), "/catalog/one.png"
// -> "catalog_one.png". "{BASE}" in text replies becomes "http://" + the request's Host. No file -> 404.
using System;
using System.IO;
using System.Net;
using System.Text;

public static class GameServer
{
	static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		if (string.IsNullOrEmpty(port))
			port = "8642";
		HttpListener listener = Start(port);
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ answering from " + Replies);
		while (listener.IsListening)
			Answer(listener.GetContext(), port);
	}

	static string Replies
	{
		get { return Path.Combine(AppContext.BaseDirectory, "replies"); }
	}

	public static HttpListener Start(string port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		return listener;
	}

	// Answers on a background thread until the listener is stopped (for a test in the same process).
	public static HttpListener StartInBackground(string port)
	{
		HttpListener listener = Start(port);
		new System.Threading.Thread(() => {
			try
			{
				while (listener.IsListening)
					Answer(listener.GetContext(), port);
			}
			catch (HttpListenerException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	static void Answer(HttpListenerContext context, string port)
	{
		HttpListenerRequest request = context.Request;
		HttpListenerResponse response = context.Response;
		try
		{
			string name = request.Url.AbsolutePath.Trim('/').Replace('/', '_');
			string file = FindReply(Replies, name);
			Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + (file != null ? Path.GetFileName(file) : "404"));
			if (file == null)
			{
				response.StatusCode = 404;
			}
			else
			{
				byte[] body = File.ReadAllBytes(file);
				string extension = Path.GetExtension(file).ToLowerInvariant();
				if (extension == ".png")
				{
					response.ContentType = "image/png";
				}
				else
				{
					string host = request.Headers["Host"] ?? ("127.0.0.1:" + port);
					body = new UTF8Encoding(false).GetBytes(File.ReadAllText(file).Replace("{BASE}", "http://" + host));
					response.ContentType = (extension == ".xml" ? "text/xml" : "text/plain") + "; charset=utf-8";
				}
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
			response.Close();
		}
		catch (Exception e)
		{
			Console.WriteLine("  reply failed: " + e.Message);
		}
	}

	static string FindReply(string folder, string name)
	{
		if (name.Length == 0 || name.StartsWith("."))
			return null;
		string exact = Path.Combine(folder, name);
		if (File.Exists(exact))
			return exact;
		foreach (string file in Directory.GetFiles(folder))
		{
			if (Path.GetFileNameWithoutExtension(file) == name)
				return file;
		}
		return null;
	}
}
