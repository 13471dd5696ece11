// Stand-in for the game's server and its content server: a small HTTP server on this machine.
//   /ServerServlet            the server's time, as Director.StringToDate reads it
//   /news                     data/news.json (sales and announcements), a file a user can edit
//   /tjbalance?snuid=..       data/balance.json; "&reset=true" zeroes it
//   /AdditionalZones*.unity3d data/zones.unity3d, the extra zones bundle (one level name a line)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class GameServer
{
	private HttpListener listener;
	private string dataDir;
	// How far the server's clock is off this machine's, as a real server's can be.
	public TimeSpan clockOffset = TimeSpan.Zero;

	public GameServer(int port, string dataDir)
	{
		this.dataDir = dataDir;
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public void Start()
	{
		listener.Start();
		Task.Run(Serve);
	}

	public void Stop()
	{
		listener.Close();
	}

	private async Task Serve()
	{
		while (listener.IsListening) {
			HttpListenerContext ctx;
			try {
				ctx = await listener.GetContextAsync();
			} catch (Exception) {
				return;
			}
			try {
				Answer(ctx);
			} catch (Exception e) {
				ctx.Response.StatusCode = 500;
				Console.Error.WriteLine("GameServer: " + e.Message);
			}
			ctx.Response.Close();
		}
	}

	private void Answer(HttpListenerContext ctx)
	{
		string path = ctx.Request.Url.AbsolutePath;
		string body;
		if (path == "/ServerServlet") {
			body = (DateTime.UtcNow + clockOffset).ToString("u");
		} else if (path == "/news") {
			body = File.ReadAllText(Path.Combine(dataDir, "news.json"));
		} else if (path == "/tjbalance") {
			string file = Path.Combine(dataDir, "balance.json");
			lock (this) {
				body = File.ReadAllText(file);
				if (ctx.Request.QueryString["reset"] == "true") {
					File.WriteAllText(file, "{\"cash\": 0, \"gold\": 0}\n");
				}
			}
		} else if (path.StartsWith("/AdditionalZones") && path.EndsWith(".unity3d")) {
			body = File.ReadAllText(Path.Combine(dataDir, "zones.unity3d"));
		} else {
			ctx.Response.StatusCode = 404;
			return;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		ctx.Response.ContentLength64 = bytes.Length;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
		string dir = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
		GameServer server = new GameServer(port, dir);
		server.Start();
		Console.WriteLine("GameServer on http://127.0.0.1:" + port + "/ serving " + dir);
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}
}
