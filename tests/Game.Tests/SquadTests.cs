extern alias server;

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// The header's team screens (squad, statistics, trophies, equipment, cards) of a new account's team,
// through clicks and drags, against what the server stand-in then holds.
public class SquadTests : Scene
{
	const string head = "main.mcCabecera.cabecera.", box = "main.mcContenedor.";

	// logs a new account in to the single-player menus
	static string menu()
	{
		string u = account();
		play(u, "botUnJugador");
		shows(box + "PVE");
		return u;
	}

	// the header's button _main, and the team's _sub (0 squad, 1 statistics, 2 trophies)
	static void open(int _main, int _sub = 0)
	{
		click(head + "mcBotoneraPrincipal.botOpcion" + _main);
		if (_sub > 0)
			click(head + "mcBotoneraSecundaria.botOpcion" + _sub);
	}

	static Dictionary<string, string> form(string _user, params string[] _kv)
	{
		Dictionary<string, string> f = new Dictionary<string, string> { { "idsesion", user(_user).session } };
		for (int i = 0; i < _kv.Length; i += 2)
			f[_kv[i]] = _kv[i + 1];
		return f;
	}

	[Fact]
	public void ASquadReorderedIsSavedOnLeavingAndABenchPlayerIsSold()
	{
		string u = menu(), squad = box + "plantilla.";
		int[] ids = team(u).players.Select(p => p.id).ToArray();
		open(1);
		drag(squad + "mcSuplentes.mcJugador5.mcImagenJugador", squad + "mcTitulares.mcJugador0.mcImagenJugador");
		open(0);
		until(() => team(u).players[0].id == ids[5] && team(u).players[5].id == ids[0]);

		open(1);
		drag(squad + "mcSuplentes.mcJugador7.mcImagenJugador", squad + "mcVender");
		click("main.mcConfirmacion.botAceptar");
		until(() => !team(u).players.Exists(p => p.id == ids[7]));
		until(() => text(head + "txtDuddies") == Utils.currency(team(u).points, Coins.Duddies, true));
	}

	[Fact]
	public void StatisticsAndTrophiesShowTheServersFigures()
	{
		string u = menu();
		open(1, 1);
		string[] figures = server::Web.estadisticas(form(u, "idEquipo", team(u).id.ToString())).Split(';')[0].Substring(7).Split(',');
		for (int i = 0; i < 3; i++)
			Assert.Equal(figures[i], text(box + "estadisticas.mcTotales.txtV" + i));

		// a trophy won twice: its count under it and in the big trophy's box
		lock (server::Data.all)
			team(u).palmares.Add(XElement.Parse("<torneo id='3' cuantos='2' nombre='' trofeo='0'/>"));
		open(1, 2);
		Assert.Equal("02", text(box + "trofeos.mcTrofeos.contenedor.mcTrofeo0.txtCantidad"));
		Assert.Equal("02", text(box + "trofeos.mcTrofeos.mcGranTrofeo.mcCantidad.txtCantidad"));

		// a new language restarts the game over the trophies, and back: they show again after a new login,
		// then another user's, who has won nothing
		string[] users = { u, account() };
		for (int i = 0; i < 2; i++) {
			click(head + "botOpciones");
			click(popup("opciones") + "botIdioma");
			click(popup("opciones") + "botAceptar");
			type(box + "login.txtUser", users[i]);
			type(box + "login.txtPass", users[i]);
			click(box + "login.botEntrar");
			if (i == 1)
				click("main.mcContenedorPopup.eula.botAceptar");
			click(box + "miniCabecera.seleccionEQ.botEquipo0");
			click(box + "miniCabecera.modalidadJuego.botUnJugador");
			open(1, 2);
			if (i == 0)
				Assert.Equal("02", text(box + "trofeos.mcTrofeos.contenedor.mcTrofeo0.txtCantidad"));
			else
				shows(box + "trofeos.mcNoTrofeo");
		}
	}

	[Fact]
	public void AClothWornATattooRenewedThenRemovedAndATalentPointReachTheServer()
	{
		string u = account(), eq = box + "equipar.", pop = "main.mcContenedorPopup.", items = eq + "mcPestanas.mcItems.";
		// ten timed clothes besides the kit's three: the second page holds one
		lock (server::Data.all)
			for (int i = 0; i < 10; i++)
				team(u).clothes.Add(new server::Item { id = 71, uid = ++server::Data.lastId, count = 1, end = System.DateTime.Now.AddDays(15).ToString("yyyyMMddHHmmss") });
		play(u, "botUnJugador");
		int bitoons = user(u).bitoones;
		open(2);
		// that one sold: the wardrobe keeps the copies the server keeps, and the first page shows, with no page to go back to
		click(items + "botPaginadorDerecho");
		drag(items + "mcObjetoIndicador0.mcObjeto", eq + "mcVender");
		click("main.mcConfirmacion.botAceptar");
		until(() => Stats.currentTeam.clothes.Count == 12);
		lock (server::Data.all)
			Assert.Equal(team(u).clothes.Select(c => c.uid), Stats.currentTeam.clothes.Select(c => c.uid));
		Assert.True(find(items + "mcObjetoIndicador0.mcObjeto").visible);
		Assert.False(find(items + "botPaginadorIzquierdo").enable);
		// a card dropped on the sale box opens its sale, with its card after a cloth's sale
		drag(eq + "mcPestanas.mcItems.mcObjetoIndicador0.mcObjeto", eq + "mcVender");
		click("main.mcConfirmacion.botCancelar");
		string card = eq + "mcPestanas.mcCartas.mcCartaIndicador0.mcCarta";
		click(eq + "mcPestanas.botCartasManager");
		drag(card, eq + "mcVender");
		Assert.Equal(find(card).userValue, shows("main.mcConfirmacion.mcCarta").userValue);
		click("main.mcConfirmacion.botCancelar");
		click(eq + "mcPestanas.botEquipacion");
		int cloth = ((teamDescriptor.itemDescriptor)shows(eq + "mcPestanas.mcItems.mcObjetoIndicador0.mcObjeto").userValue).id;
		drag(eq + "mcPestanas.mcItems.mcObjetoIndicador0.mcObjeto", eq + "mcFondoJugador");

		click(eq + "mcJugadorSeleccionado.mcObjetosUsados.mcObjeto0");
		int price = int.Parse(text(pop + "renovacion.mcBitoons.txtCantidad"));
		click(pop + "renovacion.mcBitoons.botComprar");
		until(() => user(u).bitoones == bitoons - price);

		click(eq + "mcPestanas.botCartasManager");
		drag(card, eq + "mcFondoJugador");
		click(pop + "quitarTatoo.mcTatoo1.botQuitar");
		until(() => team(u).players[0].slots[0].id == 0 && !team(u).cards.Exists(c => c.id == 10003));

		click(eq + "mcPuntosTalento.botAsignarTalento");
		click(pop + "asignarTalento.mcTalento0.botAsignar");
		until(() => text(pop + "asignarTalento.txtPuntosTalento") == "2" && team(u).talents == 2);

		// what is worn is saved on leaving: the wardrobe holds what the server's does
		open(3);
		until(() => { lock (server::Data.all) return team(u).players[0].slots.Any(s => s.id == cloth) && team(u).clothes.Sum(c => c.count) == Stats.currentTeam.clothes.Sum(c => c.count); });

		// the screen opened again on another player: his outfit is saved
		open(2);
		click(eq + "mcPlantilla.mcJugador1");
		open(3);
		open(2);
		cloth = ((teamDescriptor.itemDescriptor)shows(items + "mcObjetoIndicador0.mcObjeto").userValue).id;
		drag(items + "mcObjetoIndicador0.mcObjeto", eq + "mcFondoJugador");
		open(3);
		until(() => { lock (server::Data.all) return team(u).players[1].slots.Any(s => s.id == cloth); });
	}

	[Fact]
	public void ACardPutInTheDeckIsSavedOnLeavingAndShowsItsTooltip()
	{
		string u = menu(), cards = box + "cartas.";
		open(3);
		int card = (int)shows(cards + "mcMisCartas.mcCarta0.mcCarta").userValue;
		drag(cards + "mcMisCartas.mcCarta0.mcCarta", cards + "mcCuarto2.mcDrop0");
		Player.mouse(find(cards + "mcCuarto2.mcCarta0").gameObject, "OnMouseEnter");
		Assert.Equal(newLocalization.getTextByID(22, card).ToUpper(), text("main.mcContenedorTooltips.tooltips.mcToolTipCarta.mcCarta.txtNombre"));
		open(0);
		until(() => team(u).deck[6] == card);
	}

	[Fact]
	public void AStarterCannotBeSoldNorACardPutTwiceInAQuarter()
	{
		string u = menu();
		open(1);
		drag(box + "plantilla.mcTitulares.mcJugador0.mcImagenJugador", box + "plantilla.mcVender");
		Assert.Equal(newLocalization.getTextByID(10067), text("main.mcPopUp.txtTexto"));
		click("main.mcPopUp.botAceptar");

		open(3);
		int[] deck = (int[])team(u).deck.Clone();
		int card = (int)shows(box + "cartas.mcCuarto1.mcCarta0").userValue;
		Assert.Equal(card, (int)find(box + "cartas.mcMisCartas.mcCarta0.mcCarta").userValue);
		drag(box + "cartas.mcMisCartas.mcCarta0.mcCarta", box + "cartas.mcCuarto1.mcDrop1");
		Assert.Equal(newLocalization.getTextByID(10205), text("main.mcPopUp.txtTexto"));
		click("main.mcPopUp.botAceptar");
		open(0);
		frames(1);
		Assert.Equal(deck, team(u).deck);
		Assert.Equal(8, team(u).players.Count);
	}
}
