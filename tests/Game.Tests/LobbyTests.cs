extern alias server;

using System.IO;
using System.Linq;
using Xunit;

// The lobby of a new account's client, its home, chat and challenges; the other user a plain socket
// in the game's framing (Peer), or, for a match between two, a second client (the host, HostProcess).
public class LobbyTests : Scene
{
	const string home = "main.mcContenedor.inicio.";

	// another user of the lobby, signed in as _user
	static Peer peer(string _user)
	{
		lock (server::Data.all)
			user(_user).session = _user + "-session";
		Peer p = new Peer(8901);
		p.client.send(902, team(_user).id, _user + "-session");
		p.next(903);
		return p;
	}

	static string chat()
	{
		return shows(home + "mcChat.areaTexto").GetComponent<UnityEngine.TextMesh>().text;
	}

	[Fact]
	public void TheHomeShowsTheMatchesAndFixturesTheChatCarriesLinesBothWaysAndARoomEnteredAgainStartsAfresh()
	{
		string u = account(), v = account();
		lobby(u);
		until(() => text(home + "mcPartidos.txtPartidosEnCurso") == server::Match.playing().Count.ToString("0000"));
		// nine users ahead in the list's order (by name): the rivals who come in later have no slot on its page, and are told as rivals
		Peer[] ahead = Enumerable.Range(0, 9).Select(i => { string f = account(); lock (server::Data.all) user(f).nick = "A" + user(f).id; return peer(f); }).ToArray();
		Peer other = peer(v);
		until(() => chat().Contains(string.Format(newLocalization.getTextByID(10118), user(v).nick.ToUpper())));
		until(() => chat().Contains(string.Format(newLocalization.getTextByID(10208), user(v).nick.ToUpper())));
		server::Team rival = server::Data.teams.First(t => t.owner != null && t != team(u));
		Peer first = peer(rival.owner.user);
		until(() => chat().Contains(string.Format(newLocalization.getTextByID(10208), rival.owner.nick.ToUpper())));

		type(home + "mcChat.inputTexto", "hola\n");
		until(() => chat().Contains("hola"));
		BinaryReader line = other.next(927);
		Assert.Equal(user(u).id, line.ReadUInt32());
		Assert.Equal("hola00#", line.ReadString());
		other.client.send(927, 0u, "buenas00#");
		until(() => chat().Contains("buenas"));

		click(home + "mcPartidos.botWBCLive");
		string row = popup("partidos") + "mcPartidoPendiente0.";
		until(() => text(row + "txtNombre").StartsWith(rival.name));

		// play now on the fixture of a rival in the room invites him; he says no
		click(row + "botJugarAhora");
		Assert.Equal(user(u).id, first.next(914).ReadUInt32());
		first.client.send(908);
		until(() => !find(home + "mcDesafio").visible);
		first.client.close();

		// play now, then out of the room through the exit window and in again: each user once, a fresh chat, no search
		click(home + "mcPartidos.botJugarAhora");
		chatUserInfo was = chatGC.me;
		click("main.mcCabecera.cabecera.botSalir");
		click("main.mcVentanaSalir.botVolver");
		click("main.mcContenedor.miniCabecera.seleccionEQ.botEquipo0");
		click("main.mcContenedor.miniCabecera.modalidadJuego.botMultijugador");
		click("main.mcContenedor.lobby.mcModuloSala0.botEntrar");
		until(() => chatGC.me != null && chatGC.me != was);
		Assert.Equal(chatGC.users.Select(c => c.userID).Distinct(), chatGC.users.Select(c => c.userID));
		Assert.DoesNotContain("hola", chat());
		Assert.False(find(home + "mcPartidos.mcBuscandoOponente").visible);
		other.client.close();
		foreach (Peer p in ahead)
			p.client.close();
	}

	[Fact]
	public void AChallengeRejectedTellsBothUsersAndOneAcceptedStartsTheMatchOfBoth()
	{
		string u = account(), v = account();
		lobby(u);
		Peer other = peer(v);
		other.client.send(912, user(u).id, (ushort)3, (ushort)1);
		click(home + "mcDesafio.mcCancelar");
		other.next(908);
		until(() => !find(home + "mcDesafio").visible);

		other.client.send(912, user(u).id, (ushort)3, (ushort)1);
		click(home + "mcDesafio.mcAceptar");
		click(popup("reto") + "botCancelar");
		other.next(908);

		other.client.send(912, user(u).id, (ushort)3, (ushort)1);
		click(home + "mcDesafio.mcAceptar");
		click(popup("reto") + "botAceptar");
		uint match = other.next(909).ReadUInt32();
		until(() => Stats.matchID == match && find("precargaIngame") != null);
		other.client.close();
	}

	// once the other client shows _shown, it is typed _commands
	static void when(HostProcess _other, string _shown, params string[] _commands)
	{
		until(() => _other.shows(_shown), 60);
		_other.send(_commands);
	}

	// the other client (the host) as _v and this one as _u play now: their match is under way on both
	static void playNow(HostProcess _other, string _u, string _v)
	{
		string me = "main.mcContenedor.";
		when(_other, "botEntrar", "type " + me + "login.txtUser " + _v, "type " + me + "login.txtPass " + _v, "click " + me + "login.botEntrar");
		when(_other, "eula", "click main.mcContenedorPopup.eula.botAceptar");
		when(_other, "seleccionEQ", "click " + me + "miniCabecera.seleccionEQ.botEquipo0");
		when(_other, "botMultijugador", "click " + me + "miniCabecera.modalidadJuego.botMultijugador");
		when(_other, "mcModuloSala0", "click " + me + "lobby.mcModuloSala0.botEntrar");
		when(_other, "botJugarAhora", "click " + me + "inicio.mcPartidos.botJugarAhora");
		lobby(_u);
		click(home + "mcPartidos.botJugarAhora");
		until(() => MatchManager.instance != null && MatchManager.instance.stateMachine.current == MatchPlay.instance, 60);
		Assert.Equal(team(_v).id, BasketTeam.you.teamID);
		until(() => _other.shows("inGame"), 30);
	}

	// on through the screens after the match to the lobby's home
	static void backToLobby()
	{
		until(() => {
			foreach (string screen in new[] { "finPartido", "mejorJugador", "chestball", "noChestball", "experienciaJugadores", "experienciaEquipo" })
				if (find(game + screen + ".botContinuar") != null && find(game + screen + ".botContinuar").visible)
					click(game + screen + ".botContinuar");
			return find("main") != null;
		}, 60);
		shows(home + "mcChat", 30);
	}

	[Fact]
	public void TwoClientsWhoBothPlayNowPlayAMatchToItsEndThenTheRewardsAndTheLobbyShow()
	{
		string u = account(), v = account();
		int points = team(u).points, exp = team(u).players[7].exp;
		string[] last = null;
		everyShotIn();
		// the first player at the top level: his bar has no room to rise
		lock (server::Data.all) {
			team(u).players[0].exp = 46500;
			team(u).players[0].level = 30;
		}
		using (HostProcess other = new HostProcess()) {
			playNow(other, u, v);

			// each break ends when both go on, and play goes on from its score; every shot goes in and this user
			// shoots whenever he has the ball: the final screen has the score that the match server recorded
			until(() => {
				if (other.shows("finPartido", "mcEsperar"))
					other.send("click " + game + "finPartido.botContinuar");
				return playOn(ref last);
			}, 180);
		}
		Assert.Equal(recorded(u, team(v).id), last);
		click(game + "mejorJugador.botContinuar");
		until(() => find(game + "chestball") != null || find(game + "noChestball") != null);
		string chest = game + (find(game + "chestball") != null ? "chestball." : "noChestball.");
		Assert.Equal(Utils.currency(team(u).points - points, Coins.Duddies, true), text(chest + "txtDuddies"));
		// the players' bars rise one after another, on past the one that stays, to the last one's gain
		click(chest + "botContinuar");
		until(() => find(game + "experienciaJugadores.mcModuloJugador7.mcBarra.mcIndicador.txtExp")?.text == (team(u).players[7].exp - exp) + " xp", 30);
		backToLobby();
		Assert.False(find("main.mcLoading").visible);
		Assert.Equal(string.Format(newLocalization.getTextByID(10142), team(u).level), text("main.mcCabecera.cabecera.txtLevel"));
	}

	[Fact]
	public void ARivalWhoLeavesTheOnlineMatchEndsItWithTheReasonThenTheRewardsAndTheLobbyShow()
	{
		string u = account(), v = account();
		using (HostProcess other = new HostProcess())
			playNow(other, u, v);
		Assert.Equal(newLocalization.getTextByID(10096), text("precargaIngame.mcPopUp.txtTexto"));
		click("precargaIngame.mcPopUp.botAceptar");
		backToLobby();
	}
}
