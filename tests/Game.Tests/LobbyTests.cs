extern alias server;

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The lobby of the server stand-in (stubs/Server/Lobby.cs) run in-process on a free port, the game's
// client on one side and plain sockets in the game's framing as the other users.
public class LobbyTests : Scene
{
	static int m_port;

	static int lobby()
	{
		if (m_port != 0)
			return m_port;
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		new Thread(delegate()
		{
			while (true)
			{
				server::Client c = new server::Client(l.AcceptTcpClient());
				new Thread(() => c.run(server::Lobby.receive)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
		return m_port = ((IPEndPoint)l.LocalEndpoint).Port;
	}

	// logs the account in (a session of its own) and answers its team id
	static uint session(string _user, string _session)
	{
		lock (server::Data.all)
		{
			server::Account a = server::Data.accounts.Find(x => x.user == _user);
			a.session = _session;
			return a.teams[0].id;
		}
	}

	// another user of the lobby, signed in as _user
	static Peer peer(string _user)
	{
		Peer p = new Peer(lobby());
		p.client.send(902, session(_user, _user + "-session"), _user + "-session");
		return p;
	}

	// the team of the account, as datos_equipo_alineacion.jsp gives it
	static teamDescriptor teamOf(string _user)
	{
		StreamingDaemon.load("BBDD");
		lock (server::Data.all)
			return teamDescriptor.parseDescriptor(server::Data.accounts.Find(x => x.user == _user).teams[0].reply());
	}

	static void frames(Func<bool> _done)
	{
		for (int i = 0; i < 1000 && !_done(); i++)
		{
			Player.frame();
			Thread.Sleep(5);
		}
		Assert.True(_done());
	}

	[Fact]
	public void AChannelLineTypedInTheChatReachesBothUsersAndJoinsAndLeavesShowInIt()
	{
		Player.rethrow = true;
		if (newRoot.instance == null)
			new GameObject("ui").AddComponent<newRoot>();
		newRoot.unloadAllMovies();
		chatGC.flush();
		Stats.systemMessages = true;
		Stats.currentTeam = teamOf("ana");
		Stats.userID = 1;
		Stats.loginInfo = new System.Collections.Hashtable();
		newRoot.loadMovie("inicio", null, null);
		Player.frame();

		uint team = session("ana", "ana-session");
		CNetwork.URL = "127.0.0.1:" + lobby();
		CNetwork.connect(delegate { CNetwork.getMessage<CMSGLobbyNewUser>().sendValues(team, "ana-session"); }, null, null);
		frames(() => chatGC.me != null);
		Peer luis = peer("luis");
		frames(() => chatGC.users.Count == 2);
		// what the chat area shows
		TextMesh area = newRoot.root.getChildByName("inicio.mcChat.areaTexto").GetComponent<TextMesh>();
		Assert.Contains(string.Format(newLocalization.getTextByID(10118), "LUIS"), area.text);
		Assert.NotNull(newRoot.root.getChildByName("inicio.mcChat.mcContenedorUsers.userChat"));

		// typed and sent with Enter
		newText input = newRoot.root.getChildByName("inicio.mcChat.inputTexto") as newText;
		newRoot.setFocus(input);
		Input.inputString = "hola\n";
		frames(() => area.text.Contains("ANA: ") && area.text.Contains("hola"));
		BinaryReader line = luis.next(927);
		Assert.Equal(1u, line.ReadUInt32());
		Assert.Equal("hola00#", line.ReadString());

		luis.client.close();
		Thread.Sleep(200);
		CNetwork.getMessage<CMSGChatCanal>().sendValues("adios00#");
		frames(() => area.text.Contains(string.Format(newLocalization.getTextByID(10119), "LUIS")));
		Assert.Null(chatGC.getUserByID(2));
		CNetwork.disconnect();
		newRoot.unloadAllMovies();
		chatGC.flush();
		Thread.Sleep(100);	// the lobby sees ana leave before the next test logs her in
	}

	[Fact]
	public void PrivateLinesChallengesAndPlayNowGoToTheRightUsers()
	{
		Peer ana = peer("ana"), luis = peer("luis");
		Assert.Equal(1u, ana.next(903).ReadUInt32());
		luis.next(903);
		// a private line reaches its addressee only, carrying the sender's id
		ana.client.send(926, 1u, 2u, "hi00#");
		BinaryReader p = luis.next(926);
		Assert.Equal(1u, p.ReadUInt32());
		Assert.Equal(1u, p.ReadUInt32());
		Assert.Equal("hi00#", p.ReadString());
		Assert.True(ana.nothing(926));

		// luis invites ana: she is challenged by him, he sees her as the one challenged (retador 1)
		luis.client.send(912, 1u, (ushort)3, (ushort)1);
		BinaryReader invite = ana.next(914), match = luis.next(906);
		Assert.Equal(2u, invite.ReadUInt32());
		Assert.Equal(79u, invite.ReadUInt32());
		invite.ReadUInt16();
		invite.ReadSingle();
		Assert.Equal(3, invite.ReadUInt16());
		Assert.Equal(1, invite.ReadUInt16());
		Assert.Equal(0, invite.ReadUInt16());
		Assert.Equal(1u, match.ReadUInt32());
		match.ReadBytes(10);
		match.ReadBytes(4);
		Assert.Equal(1, match.ReadUInt16());
		// a rejection goes to the other one; accepting after it starts nothing
		ana.client.send(908);
		luis.next(908);
		luis.client.send(907);
		Assert.True(ana.nothing(909));

		// both ask to play now: the same match on the match server for both
		ana.client.send(910, (ushort)0, (ushort)0, (ushort)1, (ushort)2, "");
		Assert.True(ana.nothing(909));
		luis.client.send(910, (ushort)0, (ushort)0, (ushort)1, (ushort)2, "");
		BinaryReader a = ana.next(909), b = luis.next(909);
		Assert.Equal(a.ReadUInt32(), b.ReadUInt32());
		Assert.Equal("127.0.0.1", a.ReadString());
		Assert.Equal(8902, a.ReadUInt16());
		ana.client.close();
		luis.client.close();
	}

	[Fact]
	public void TheLeagueFixturesOfTheLobbyFillThePendingMatchesAndTheirPlayNowInvitesTheRival()
	{
		Player.rethrow = true;
		if (newRoot.instance == null)
			new GameObject("ui").AddComponent<newRoot>();
		newRoot.unloadAllMovies();
		chatGC.flush();
		Stats.currentTeam = teamOf("ana");
		Stats.userID = 1;
		Peer ana = peer("ana");
		BinaryReader fixtures = ana.next(919);
		ana.client.close();
		CNetwork.getMessage<CMSGLobbyLigueRivalList>().m_datos = fixtures.ReadString();
		CNetwork.getMessage<CMSGLobbyLigueRivalList>().process(null);
		LigueRival rival = Stats.currentTeam.ligueOpps.Find(r => r.opponent_id == 79);
		Assert.Equal("Luis", rival.opponent_user_nick);

		// luis is in the room, advised as ana's league rival
		chatUserInfo luis = new chatUserInfo { userID = 2, teamID = 79, userName = "LUIS", advised = true, torneoName = rival.tourney_name, torneoRound = 1 };
		chatGC.addUser(luis, false);
		newRoot.loadMovie("inicio", null, null);
		newRoot.loadMovie("partidos", null, null);
		Player.frame();
		Player.frame();
		newCharacter row = newRoot.root.getChildByName("partidos.mcPartidoPendiente" + Stats.currentTeam.ligueOpps.IndexOf(rival));
		Assert.True(row.visible);
		Assert.Equal("Lobos de Luis Lobos", row.getChildByName("txtNombre").text);
		newCharacter play = row.getChildByName("botJugarAhora");
		Assert.True(play.visible);
		play.onRelease(play);
		Assert.Equal(2u, CNetwork.getMessage<CMSGLobbyInvite>().m_invitado_id);
		Assert.Equal(2, CNetwork.getMessage<CMSGLobbyInvite>().m_puntuable);
		newRoot.unloadAllMovies();
		chatGC.flush();
	}
}
