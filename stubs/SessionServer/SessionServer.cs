// Stand-in for the online session server that DMController posts to: listens on 127.0.0.1,
// joins the query fields in DMController's order with the secret key, checks the MD5 hash,
// records each accepted session (a line a session, in a file and on the console) and answers
// 200; a bad or missing hash gets 403.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public sealed class SessionServer : IDisposable
{
	static readonly string[] Fields = { "AppName", "OS", "Country", "IP", "Marker", "Timer", "Counter", "Device", "Date", "Shared" };
	readonly HttpListener listener = new HttpListener();
	readonly string key, logPath;
	public int Port { get; private set; }

	/// <summary>Starts listening; port 0 takes a free port.</summary>
	public SessionServer(int port, string key, string logPath)
	{
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Port = port;
		this.key = key;
		this.logPath = logPath;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			var query = context.Request.QueryString;
			string[] values = Fields.Select(f => query[f] ?? string.Empty).ToArray();
			string hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(values) + key))).ToLowerInvariant();
			bool accepted = query["hash"] == hash;
			if (accepted)
			{
				string line = string.Join("\t", values);
				File.AppendAllText(logPath, line + Environment.NewLine);
				Console.WriteLine("[session server] " + line);
			}
			else Console.WriteLine("[session server] refused " + context.Request.Url);
			context.Response.StatusCode = accepted ? 200 : 403;
			context.Response.Close(Encoding.UTF8.GetBytes(accepted ? "OK" : "Forbidden"), false);
		}
	}

	public void Dispose() { listener.Close(); }

	static void Main(string[] args)
	{
		int port = 8085;
		string key = "YOUR_SECRET_KEY", log = "sessions.log";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
			else if (args[i] == "--key") key = args[i + 1];
			else if (args[i] == "--log") log = args[i + 1];
		}
		using (var server = new SessionServer(port, key, log))
		{
			Console.WriteLine("Session server on http://127.0.0.1:" + server.Port + "/, recording to " + log);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
