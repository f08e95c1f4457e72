/*
 * Three tests open the shop or the gashaball machine from the header of a one-player game and buy
 * through the confirmation dialog. open() makes an account, starts the game with botUnJugador and
 * opens the shop, then returns the user name so the server records can be read. Each test reads
 * the user's and team's records before buying and compares them afterwards: coins spent, squad
 * size, card counts or clothes counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop and the gashaball machine of the header, through their buttons and the confirmation
// dialog, against what the server stand-in then holds.
public class ShopTests : Scene
{
	const string shop = "main.mcContenedorPopup.tienda.", item = shop + "mcContenedor.moduloJugadores.", dialog = "main.mcConfirmacion.";

	static string open()
	{
		string u = account();
		play(u, "botUnJugador");
		click("main.mcCabecera.cabecera.botTienda");
		return u;
	}

	[Fact]
	public void APlayerBoughtInTheShopJoinsTheSquadForHisPrice()
	{
		string u = open();
		// Coins and squad size are read first so that the changes can be checked after the
		// purchase.
		int bitoons = user(u).bitoones, squad = team(u).players.Count;
		click(item + "mcJugadores.botJugador2");
		int price = int.Parse(text(item + "mcBitoons.txtCantidad"));
		click(item + "mcBitoons.botComprar");
		Assert.Equal(price.ToString(), text(dialog + "mcPrecio.txtPrecio"));
		click(dialog + "botAceptar");
		// Waits on both sides: the server team must grow by one, and the client's current team
		// must know the new player's model.
		until(() => team(u).players.Count == squad + 1 && Stats.currentTeam.getPlayerByModelID(team(u).players.Last().model) != null);
		Assert.Equal(bitoons - price, user(u).bitoones);
		// The shop header must show the remaining coins in the form Utils.currency gives.
		Assert.Equal(Utils.currency(user(u).bitoones, Coins.Bitoons, true), text(shop + "txtBitoonsUsuario"));
	}

	[Fact]
	public void CardsWhoseTotalTheCoinsDoNotCoverCannotBeBought()
	{
		string u = open();
		int points = team(u).points, cards = team(u).cards.Sum(c => c.count);
		click(shop + "mcBotonera.botCartas");
		click(item + "mcCartas.botCarta3");
		// Commas are removed so that a price such as 1,200 parses as 1200.
		int price = int.Parse(text(item + "mcDuddies.txtCantidad").Replace(",", ""));
		click(item + "mcDuddies.botComprar");
		// Starting from a count of 2, botMas is clicked while that count still fits the points.
		// With price 300 and points 1000, it clicks for 2 and 3 and stops at 4 (1200), so the
		// dialog should then hold 3 cards if it opened at 1.
		for (int n = 2; n * price <= points; n++)
			click(dialog + "mcCantidadCompra.botMas");
		Assert.True(find(dialog + "botAceptar").enable);
		click(dialog + "mcCantidadCompra.botMas");
		Assert.False(find(dialog + "botAceptar").enable);
		// Pressing the disabled accept button must change nothing, so the points and the card
		// total must stay as they were.
		press(find(dialog + "botAceptar").gameObject);
		frames(1);
		Assert.Equal(points, team(u).points);
		Assert.Equal(cards, team(u).cards.Sum(c => c.count));
	}

	[Fact]
	public void AGashaballShotGivesAPrizeOfItsMachineThatIsShownAndInTheWardrobe()
	{
		string u = account();
		play(u, "botUnJugador");
		// Clothes are counted per id before the shot because the team may already own copies.
		var before = team(u).clothes.GroupBy(c => c.id).ToDictionary(g => g.Key, g => g.Sum(c => c.count));
		click("main.mcCabecera.cabecera.botGashaBall");
		string machine = "main.mcContenedorPopup.gashaball.";
		click(machine + "mcCompra.mcGrupo.bot3");
		click(machine + "mcCompra.mcBitoons.botComprar");
		click(dialog + "botAceptar");
		shows(machine + "mcResultado", 30);
		// The prize is the one id whose count grew. Single throws if none or several grew.
		int prize = team(u).clothes.GroupBy(c => c.id).Single(g => g.Sum(c => c.count) > before.GetValueOrDefault(g.Key)).Key;
		Assert.Contains(prize, gashaDescriptor.getByID(1).Value.idObjects);
		Assert.Equal(newLocalization.getTextByID(11, prize).ToUpper(), text(machine + "mcResultado.txtNombre"));
	}
}
