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
	public void TheHomeShowsTheMatchesAndFixturesAndTheChatCarriesLinesBothWays()
	{
		string u = account(), v = account();
		lobby(u);
		until(() => text(home + "mcPartidos.txtPartidosEnCurso") == server::Data.games.Count.ToString("0000"));
		Peer other = peer(v);
		until(() => chat().Contains(string.Format(newLocalization.getTextByID(10118), user(v).nick.ToUpper())));

		type(home + "mcChat.inputTexto", "hola\n");
		until(() => chat().Contains("hola"));
		BinaryReader line = other.next(927);
		Assert.Equal(user(u).id, line.ReadUInt32());
		Assert.Equal("hola00#", line.ReadString());
		other.client.send(927, 0u, "buenas00#");
		until(() => chat().Contains("buenas"));

		click(home + "mcPartidos.botWBCLive");
		server::Team rival = server::Data.teams.First(t => t.owner != null && t != team(u));
		Assert.StartsWith(rival.name, text(popup("partidos") + "mcPartidoPendiente0.txtNombre"));
		other.client.close();
	}

	[Fact]
	public void AChallengeRejectedTellsTheChallengerAndOneAcceptedStartsTheMatchOfBoth()
	{
		string u = account(), v = account();
		lobby(u);
		Peer other = peer(v);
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
}
