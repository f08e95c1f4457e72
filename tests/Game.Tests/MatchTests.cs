extern alias server;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// A match against the CPU through the client's own screens and match code, with the server stand-in's
// web services and match server (stubs/Server) run in this process on free ports.
public class MatchTests : Scene
{
	// the web services on http://127.0.0.1:_web/GAME/ and the match server on _match
	static void startServer(out int _web, out int _match)
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		_web = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + _web + "/GAME/");
		http.Start();
		new Thread(() => { while (true) { HttpListenerContext c = http.GetContext(); ThreadPool.QueueUserWorkItem(_ => server::Web.serve(c)); } }) { IsBackground = true }.Start();
		TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
		tcp.Start();
		_match = ((IPEndPoint)tcp.LocalEndpoint).Port;
		new Thread(() => {
			while (true) {
				server::Client c = new server::Client(tcp.AcceptTcpClient());
				new Thread(() => c.run(server::Match.receive)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}

	static void frames(Func<bool> _done, float _seconds)
	{
		for (int i = 0; i < _seconds * 30 && !_done(); i++) {
			Player.frame();
			Thread.Sleep(20);
		}
		Assert.True(_done());
	}

	static string text(string _path)
	{
		return newRoot.root.getChildByName(_path).text;
	}

	static void click(string _path)
	{
		newCharacter chr = newRoot.root.getChildByName(_path);
		chr.onRelease(chr);
	}

	[Fact]
	public void PveMatchRunsFromTheTipOffToTheBreakWhoseChangeIsOnCourtInTheNextQuarter()
	{
		Player.rethrow = true;
		int web, match;
		startServer(out web, out match);
		Environment.SetEnvironmentVariable("QUARTER", "6");
		if (Camera.main == null)
			new GameObject("Main Camera", typeof(Camera), typeof(CameraManager), typeof(AllocMem)).tag = "MainCamera";
		TextMesh console = new GameObject("Consola", typeof(TextMesh), typeof(MeshRenderer), typeof(Consola)).GetComponent<TextMesh>();
		if (newRoot.instance == null)
			new GameObject("ui").AddComponent<newRoot>();
		StreamingDaemon.load("BBDD");
		Stats.baseURL = "127.0.0.1:" + web + "/GAME";
		Stats.gameMode = Mode.pve;
		Stats.teamID = 78;

		// PVEGC's request for the first CPU team, then what mainGC.startMatch does with the reply
		string[] reply;
		lock (server::Data.all)
			reply = server::Web.new_match_pve(new Dictionary<string, string> { { "equipo1", "78" }, { "equipo2", "-19449" }, { "tiempo", "2" } }).Split('|');
		Assert.Equal("127.0.0.1", reply[2]);
		Stats.matchID = uint.Parse(reply[1]);
		Stats.URLGame = "127.0.0.1:" + match;
		newRoot.loadMovie("precargaIngame", null, null);

		// both teams come, the game starts with the tip-off and the clock runs
		frames(() => inGameGC.instance != null && MatchManager.instance.stateMachine.current == MatchPlay.instance, 30);
		Assert.Equal(19449u, BasketTeam.you.teamID);
		Assert.True(BasketTeam.you.cpu);
		Assert.Equal(6000, MatchManager.instance.quarterLengthTime);
		frames(() => text("precargaIngame.mcContenedor.inGame.txtTiempo") != "0:06", 5);
		// the console's header (refreshed every half second) shows the match, ball and team states
		frames(() => console.text.StartsWith("MatchPlay") && console.text.Contains("Equipo You -> 1/19449"), 2);

		// the quarter ends (the CPU attacks meanwhile) with its statistics on finPartido
		frames(() => finPartidoGC.instance != null, 30);
		Player.frame();
		Assert.Equal(finPartidoGC.m_away.m_points.ToString("00"), text("precargaIngame.mcContenedor.finPartido.txtMarcadorAway"));
		Assert.Equal(BasketTeam.you.score, finPartidoGC.m_away.m_points);
		Assert.NotNull(MatchManager.instance.getPlayerDescriptorByID(finPartidoGC.m_home.m_BestPlayerID));

		// a change at the break: the first bench player for the first of the five
		click("precargaIngame.mcContenedor.finPartido.botRealizarCambios");
		frames(() => medioTiempoGC.instance != null && finPartidoGC.instance == null, 5);
		teamDescriptor.playerDescriptor[] squad = Stats.currentTeam.players;
		teamDescriptor.playerDescriptor sub = squad[5];
		squad[5] = squad[0];
		squad[0] = sub;
		click("precargaIngame.mcContenedor.medioTiempo.botContinuar");
		frames(() => MatchManager.instance.quarter == 2 && medioTiempoGC.instance == null, 10);
		Assert.Same(sub, BasketTeam.me.players[0].descriptor);
		Assert.Same(BasketTeam.me.players[0], MatchManager.instance.getPlayerByID(0));
		Assert.Equal("2", text("precargaIngame.mcContenedor.inGame.txtCuarto"));

		(newRoot.root.getChildByName("precargaIngame") as newSprite).unloadMovie();
		Player.frame();
		Assert.True(MatchManager.instance == null && BasketTeam.me == null && !CNetwork.connected);
		Application.RegisterLogCallback(null);
		UnityEngine.Object.DestroyImmediate(console.gameObject);
	}

	static BinaryReader next(BlockingCollection<Tuple<ushort, BinaryReader>> _got, ushort _id)
	{
		Tuple<ushort, BinaryReader> m;
		while (_got.TryTake(out m, 5000))
			if (m.Item1 == _id)
				return m.Item2;
		throw new TimeoutException("message " + _id);
	}

	[Fact]
	public void ArbiterScoresByDistanceAndEndsTheQuarterWithItsStatisticsAndTheChangesOfTheBreak()
	{
		int web, port;
		startServer(out web, out port);
		Environment.SetEnvironmentVariable("QUARTER", "3");
		string[] reply;
		int[] squad;
		lock (server::Data.all)
		{
			reply = server::Web.new_match_pve(new Dictionary<string, string> { { "equipo1", "78" }, { "equipo2", "-19449" } }).Split('|');
			squad = server::Data.teamById("78").players.ConvertAll(pl => pl.id).ToArray();
			Assert.Equal("-1", server::Web.new_match_pve(new Dictionary<string, string> { { "equipo1", "78" }, { "equipo2", "-5" } }));
		}
		BlockingCollection<Tuple<ushort, BinaryReader>> got = new BlockingCollection<Tuple<ushort, BinaryReader>>();
		server::Client c = new server::Client(new TcpClient("127.0.0.1", port));
		new Thread(() => c.run((_c, id, cpu, r) => got.Add(Tuple.Create(id, r)))) { IsBackground = true }.Start();
		c.send(1001, uint.Parse(reply[1]), 78u, "");
		foreach (uint team in new uint[] { 78, 19449 })
		{
			BinaryReader con = next(got, 1002);
			con.ReadBytes(8);
			Assert.Equal(team, con.ReadUInt32());
		}

		// the tip-off's answer brings the quarter length (ms); player 2 of team 0 has the ball
		c.send(1229, 0, (byte)4, (byte)2, (byte)1, (byte)0);
		Assert.Equal(3000, next(got, 1229).ReadInt32());
		// team 0 attacks the basket at x 13.05: player 0 8 units from it (beyond the three-point line), player 1 at 2
		byte[] stamp = new byte[80];
		BitConverter.GetBytes(5.05f).CopyTo(stamp, 0);
		BitConverter.GetBytes(11.05f).CopyTo(stamp, 16);
		c.send(1007, stamp);
		Thread.Sleep(100);
		HashSet<byte> far = new HashSet<byte>(), near = new HashSet<byte>();
		for (int i = 0; i < 40; i++)
			foreach (byte shooter in new byte[] { 0, 1 })
			{
				c.send(1238, shooter, (byte)0, (byte)0, (byte)0, (sbyte)0, (ushort)0, (ushort)0, (byte)0);
				BinaryReader r = next(got, 1238);
				Assert.Equal(shooter, r.ReadByte());
				(shooter == 0 ? far : near).Add(r.ReadByte());
			}
		Assert.Equal(new HashSet<byte> { 0, 3 }, far);
		Assert.Equal(new HashSet<byte> { 0, 2 }, near);
		while (true)
		{
			c.send(1238, (byte)0, (byte)0, (byte)0, (byte)0, (sbyte)0, (ushort)0, (ushort)0, (byte)0);
			BinaryReader r = next(got, 1238);
			r.ReadByte();
			if (r.ReadByte() == 3)
				break;
		}
		// the ball went in: three for team 0
		c.send(1237, (byte)0, (byte)0, (byte)0);
		BinaryReader score = next(got, 1237);
		Assert.Equal(3, score.ReadByte());
		Assert.Equal(0, score.ReadByte());

		// live again until the clock runs out: the statistics (team 0 first), then the end of the quarter
		c.send(1233, (byte)7);
		BinaryReader stats = next(got, 1216);
		Assert.Equal(3, stats.ReadByte());
		stats.ReadBytes(4);
		Assert.True(stats.ReadByte() >= 41);
		Assert.Equal(1, stats.ReadByte());
		BinaryReader end = next(got, 1302);
		Assert.Equal(0, end.ReadByte());
		Assert.Equal(1, end.ReadByte());

		// the break: the CPU keeps its five, the player puts his sixth for his first; then quarter 2
		c.send(1307, (byte)0, (ushort)5, squad[5], squad[1], squad[2], squad[3], squad[4], (ushort)0, (ushort)0, (ushort)0);
		c.send(1301, (byte)0);
		BinaryReader changes = next(got, 1307);
		Assert.Equal(0, changes.ReadByte());
		Assert.Equal(5, changes.ReadUInt16());
		Assert.Equal(squad[5], changes.ReadInt32());
		changes.ReadBytes(16);
		Assert.Equal(5, changes.ReadUInt16());
		Assert.Equal(-1, changes.ReadInt32());
		Assert.Equal(2, next(got, 1301).ReadByte());
		c.close();
	}
}
