extern alias server;

using System.Linq;
using Xunit;

// A match against the CPU from the single-player menu to its end, with the server stand-in's match
// server (quarters of 3 s) as the arbiter; then the menus of the session again.
public class MatchTests : Scene
{
	[Fact]
	public void APveMatchAgainstTheChosenCpuTeamPlaysToItsEndWithAChangeAtTheBreakThenTheMenusAndTheExitWindowComeBack()
	{
		string u = account(), squad = game + "medioTiempo.mcContenedor.plantilla.";
		everyShotIn();
		int sixth = team(u).players[5].id;
		// the CPU team has nine players (a bench of four)
		server::Team cpu;
		lock (server::Data.all)
			(cpu = server::Data.teamById("19453")).players.RemoveRange(9, cpu.players.Count - 9);
		play(u, "botUnJugador");
		click("main.mcContenedor.PVE.mcOpcionesUnJugador.botEquipo2");
		until(() => MatchManager.instance != null && MatchManager.instance.stateMachine.current == MatchPlay.instance, 60);
		Assert.Equal(19453u, BasketTeam.you.teamID);
		Assert.Equal(team(u).id, BasketTeam.me.teamID);
		// the CPU's five tire in the first quarter (the match server's fatigue, tenths): fresher players come on at the break
		byte[] fatigue = new byte[20];
		for (int i = 0; i < 10; i++) {
			fatigue[i] = 100;
			fatigue[10 + i] = (byte)(i / 5 == BasketTeam.you.id ? 60 : 0);
		}
		new CMSGARBUpdateFatigeVel { m_fatigeVel = fatigue }.process(CNetwork.instance);

		// the first quarter's card is played
		click(game + "inGame.mcCartasTalentos.mcIndicador0");
		Assert.Equal(1, Stats.currentTeam.cardsUsed[0]);

		// every shot goes in and the user shoots whenever he has the ball; the first quarter ends: the sixth player for the first at the break
		until(() => {
			shoot();
			return find(game + "finPartido.botRealizarCambios") != null;
		}, 30);
		string[] last = score("finPartido");
		click(game + "finPartido.botRealizarCambios", 30);
		drag(squad + "mcSuplentes.mcJugador5.mcImagenJugador", squad + "mcTitulares.mcJugador0.mcImagenJugador");
		Assert.Equal(text(squad + "mcTitulares.txtPwp"), text(game + "medioTiempo.txtPwp"));
		// the played card dropped back on the owned cards leaves its slot on the screen too
		click(game + "medioTiempo.botCartas");
		string cards = game + "medioTiempo.mcContenedor.cartas.";
		drag(cards + "mcCuarto0.mcCarta0", cards + "mcMisCartas.mcDropMisCartas");
		Assert.Equal(-1, (int)find(cards + "mcCuarto0.mcCarta0").userValue);
		click(game + "medioTiempo.botContinuar");
		until(() => MatchManager.instance.quarter == 2 && MatchManager.instance.stateMachine.current == MatchPlay.instance, 30);
		Assert.Equal(sixth, BasketTeam.me.players[0].descriptor.id);
		Assert.Equal("2", text(game + "inGame.txtCuarto"));

		// play goes on from the score of each break; the next breaks without changes, to the best player of the match;
		// the last break screen has its title and the score that the match server recorded
		string title = null;
		until(() => {
			if (find(game + "finPartido") != null)
				title = find(game + "finPartido.txtTitulo").text;
			return playOn(ref last);
		}, 120);
		Assert.Equal(4, MatchManager.instance.quarter);
		Assert.NotEmpty(title);
		Assert.Equal(recorded(u, 19453), last);
		lock (server::Data.all)
			Assert.Contains(cpu.players[5].results, r => r.time > 0);

		// a rebound and a pick-up that the match server answers after the end do not restart play
		MatchManager match = MatchManager.instance;
		State<MatchManager> end = match.stateMachine.current;
		byte rival = (byte)System.Array.FindIndex(match.players, p => p.team != match.attackingTeam);
		new CMSGARBRebound { m_rebounder = rival }.process(CNetwork.instance);
		frames(2);
		new CMSGARBPickBall { m_id = rival }.process(CNetwork.instance);
		frames(1);
		Assert.Same(end, match.stateMachine.current);
		click(game + "mejorJugador.botContinuar");
		Assert.Equal(team(u).name.ToUpper(), text("main.mcCabecera.cabecera.txtNombreEquipo"));
		Assert.Equal("1", text("main.mcCabecera.cabecera.txtPartidosJugados"));
		shows("main.mcContenedor.PVE");

		// the exit window goes back to the choice of team and mode
		click("main.mcCabecera.cabecera.botSalir");
		click("main.mcVentanaSalir.botVolver");
		shows("main.mcContenedor.miniCabecera");
		Assert.Null(find("main.mcCabecera.cabecera"));
	}
}
