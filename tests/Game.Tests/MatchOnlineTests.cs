extern alias server;

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// The match server of the stand-in (stubs/Server/Match.cs, MatchOnline.cs) run in-process on a free
// port, with two plain sockets in the game's framing as the two clients of one online match.
public class MatchOnlineTests : Scene
{
	[Fact]
	public void BothClientsGetBothTeamsAndOnlyTheOtherOneGetsStampsChatAndTheLeaving()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		new Thread(delegate()
		{
			while (true)
			{
				server::Client c = new server::Client(l.AcceptTcpClient());
				new Thread(() => c.run(server::Match.receive)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;

		// the lobby gave both the match id 77001 (one the match server does not know yet)
		Peer ana = new Peer(port), luis = new Peer(port);
		ana.client.send(1001, 77001u, 78u, "ana-session");
		Assert.True(ana.nothing(1002));
		luis.client.send(1001, 77001u, 79u, "luis-session");
		foreach (Peer p in new[] { ana, luis })
			for (int t = 0; t < 2; t++)
			{
				BinaryReader r = p.next(1002);
				Assert.Equal(t, r.ReadInt32());
				Assert.Equal(t, r.ReadInt32());
				Assert.Equal(t == 0 ? 78u : 79u, r.ReadUInt32());
			}

		// a team stamp and a chat line reach the other client, not their sender
		byte[] stamp = new byte[80];
		stamp[2] = 7;
		ana.client.send(1007, stamp);
		BinaryReader echo = luis.next(1007);
		Assert.Equal(stamp, echo.ReadBytes(echo.ReadUInt16()));
		luis.client.send(1020, (byte)0, "hola");
		BinaryReader chat = ana.next(1020);
		Assert.Equal(0, chat.ReadByte());
		Assert.Equal("hola", chat.ReadString());
		Assert.True(ana.nothing(1007));
		Assert.True(luis.nothing(1020));

		// ana leaves: luis is told, and his game ends with the reason
		ana.client.close();
		luis.next(1012);
		Assert.Equal(1, luis.next(1303).ReadByte());
		luis.client.close();
	}
}
