// Stands in for the game's servers, all on 127.0.0.1: the web services over HTTP (8080, /GAME/),
// the lobby (8901) and the match server (8902) over TCP. It keeps what it needs in memory and
// answers the client's messages in the client's own framing (see Client).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

static class Program
{
	static void Main()
	{
		listen(8901, Lobby.receive);
		listen(8902, Match.receive);
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:8080/GAME/");
		http.Start();
		Console.WriteLine("server ready: http 8080, lobby 8901, match 8902");
		while (true)
		{
			HttpListenerContext c = http.GetContext();
			Console.WriteLine("http " + c.Request.Url.AbsolutePath);
			ThreadPool.QueueUserWorkItem(_ => Web.serve(c));
		}
	}

	static void listen(int port, Action<Client, ushort, bool, BinaryReader> receive)
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, port);
		l.Start();
		new Thread(() =>
		{
			while (true)
			{
				Client c = new Client(l.AcceptTcpClient());
				new Thread(() => c.run(receive)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}
}
