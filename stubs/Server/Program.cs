// Stand-in for the game's servers (score service, catalog, parameters, ads, tracking, push token):
// listens on 127.0.0.1 only and answers each GET path with a file from replies/.
// The path maps to a file name: "/garlezo/access" -> "garlezo_access" (any extension), "/catalog/one.png"
// -> "catalog_one.png". "{BASE}" in text replies becomes "http://" + the request's Host. No file -> 404.
using System;
using System.IO;
using System.Net;
using System.Text;

static class Program
{
	static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		if (string.IsNullOrEmpty(port))
			port = "8642";
		string replies = Path.Combine(AppContext.BaseDirectory, "replies");

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ answering from " + replies);

		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			try
			{
				string name = request.Url.AbsolutePath.Trim('/').Replace('/', '_');
				string file = FindReply(replies, name);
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
