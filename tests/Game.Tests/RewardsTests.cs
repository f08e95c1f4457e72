extern alias server;

using System.Linq;
using UnityEngine;
using Xunit;

// After an online match: the server stand-in's chest (stubs/Server/Rewards.cs), which CMSGMNGEndGame brings,
// read by the first commit's TChestBall and shown by its post-match screens.
public class RewardsTests : Scene
{
	static void setUp()
	{
		Player.rethrow = true;
		if (newRoot.instance == null)
			new GameObject("ui").AddComponent<newRoot>();
		newRoot.unloadAllMovies();
		foreach (string pack in new[] { "BBDD", "PlayersFront", "Cartas", "Effects" })
			StreamingDaemon.load(pack);
		if (BasketCourt.court == null)
			new GameObject("court").AddComponent<BasketCourt>();
		Stats.gameMode = Mode.online;
	}

	static server::Team team(uint _id)
	{
		lock (server::Data.all)
			return server::Data.teamById(_id.ToString());
	}

	[Fact]
	public void TheWinnersChestShowsItsPrizesAndCoinsThenThePlayersBarsGrow()
	{
		setUp();
		server::Team t = team(79);
		lock (server::Data.all)
			t.players[0].exp = 0;
		Stats.currentTeam = teamDescriptor.parseDescriptor(t.reply());
		int coins = t.points, squad = t.players.Count;

		chestballGC.m_chestball = new TChestBall(server::Rewards.chest(79, true));
		TChestBall chest = chestballGC.m_chestball;
		Assert.InRange(chest.type, 1, 3);
		Assert.Equal(3 * chest.type, chest.awardsAmmount);
		Assert.Equal(coins + chest.startingDudies + chest.slots.Where(s => s.slotType == 101).Sum(s => s.slotModel), t.points);
		Assert.Equal(squad + chest.slots.Count(s => s.slotType == 1), t.players.Count);

		newRoot.loadMovie("chestball", null, null);
		for (int i = 0; i < 15; i++)
			Player.frame();
		Assert.Equal(Utils.currency(t.points - coins, Coins.Duddies, true), newRoot.root.getChildByName("chestball.txtDuddies").text);
		for (int i = 0; i < chest.awardsAmmount; i++)
		{
			TSlots slot = chest.slots[i];
			newCharacter prize = newRoot.root.getChildByName("chestball.mcChestball" + i + ".mcPremios");
			Assert.Equal(new[] { 5, 2, 101, 103, 1 }.ToList().IndexOf(slot.slotType), prize.currentFrame);
			if (slot.slotType == 101)
				Assert.Equal(slot.slotModel.ToString(), prize.getChildByName("txtPasta").text);
			if (slot.slotType == 1)
				Assert.Equal(playerModelDescriptor.getByID(slot.slotModel).Value.nick, prize.getChildByName("txtNombre").text);
			if (slot.slotType == 5)
				Assert.Equal(slot.slotModel, prize.getChildByName("mcObject").userValue);
		}

		// the starters' bars run from their experience before the match to the new one
		click(newRoot.root.getChildByName("chestball.botContinuar"));
		Player.frame();
		newCharacter bar = newRoot.root.getChildByName("experienciaJugadores.mcModuloJugador0.mcBarra");
		Assert.Equal(new[] { Stats.currentTeam.players[0].exp, t.players[0].exp }, bar.userValue);
		for (int i = 0; i < 60; i++)
			Player.frame();
		Assert.Equal((t.players[0].exp - Stats.currentTeam.players[0].exp) + " xp", bar.getChildByName("mcIndicador.txtExp").text);
		newRoot.unloadAllMovies();
	}

	[Fact]
	public void TheLoserHasNoChestButCoinsAndTheTeamBarLevelsUp()
	{
		setUp();
		server::Team t = team(78);
		lock (server::Data.all)
			t.exp = t.players[0].exp = 90;
		Stats.currentTeam = teamDescriptor.parseDescriptor(t.reply());
		int coins = t.points;

		chestballGC.m_chestball = new TChestBall(server::Rewards.chest(78, false));
		Assert.Equal(0, chestballGC.m_chestball.type);
		Assert.Empty(chestballGC.m_chestball.slots);
		Assert.Equal(130, t.exp);
		Assert.Equal(2, t.level);
		// the first starter went past level 1 too: two points in one ability, as experienciaJugadores shows them
		TPlayerLevel first = chestballGC.m_chestball.playerLevel[0];
		Assert.Equal(new[] { t.players[0].id, 110, 2 }, new[] { first.id, first.expFinal, first.cantidadSubida });
		Assert.InRange(first.caracteristicaSubida, 1, 14);

		newRoot.loadMovie("noChestball", null, null);
		Assert.Equal(Utils.currency(t.points - coins, Coins.Duddies, true), newRoot.root.getChildByName("noChestball.txtDuddies").text);

		// experienciaEquipo fills level 1 (0..100), goes up a level, then fills to 130
		newRoot.loadMovie("experienciaEquipo", null, null);
		for (int i = 0; i < 120; i++)
			Player.frame();
		Assert.Equal(2, Stats.currentTeam.level);
		Assert.Equal(130, Stats.currentTeam.exp);
		Assert.Equal(string.Format(newLocalization.getTextByID(10142), 2), newRoot.root.getChildByName("experienciaEquipo.txtNivel").text);
		newRoot.unloadAllMovies();
	}

	[Fact]
	public void TheServerCountsLevelsAsTheClientsBarsDo()
	{
		for (int exp = 0; exp < 50000; exp += 7)
			Assert.Equal(Utils.levelByExp(exp), server::Rewards.levelByExp(exp));
	}
}
