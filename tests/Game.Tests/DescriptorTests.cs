using Xunit;

public class DescriptorTests
{
	const char L = Stats.LFChar;

	static string player(int _id, int _model, string _slots)
	{
		return _id + "," + _model + ",2,150,7,60,40,55,65,50,45,50,55,40,45,50,40,45,35,50," + _slots;
	}

	[Fact]
	public void TeamReplyBecomesTheSquadWithItsClothesCardsAndStats()
	{
		StreamingDaemon.load("BBDD");
		string empty = "0:0:0:0,0:0:0:0,0:0:0:0,0:0:0:0,0:0:0:0,0:0:0:0,";
		teamDescriptor team = teamDescriptor.parseDescriptor(
			"id=78;nombre=Dudes;nick=DUD;nivel=3;exp=450;bitoones=25;puntos=3000;talentos=2;pwp=1250;camiseta=2;pantalon=1;"
			+ "colores=FF0000,FFFFFF,000000,0000FF,FFFFFF,000000;jugadores="
			+ player(5001, 101, "10:0:1:0,0:0:0:0,0:0:0:0,0:0:0:0,0:0:0:0,0:0:0:0,55:9:1:20990101000000") + L
			+ player(5002, 104, empty + "0:0:0:0") + L);

		Assert.Equal(78u, team.id);
		Assert.Equal("DUD", team.nick);
		Assert.Equal(3000, team.duddies);
		Assert.Equal(12, team.pwp / 100);
		Assert.Equal(2, team.tshirt);
		Assert.Equal(UnityEngine.Color.red, team.color11);
		Assert.Equal(2, team.players.Length);
		teamDescriptor.playerDescriptor first = team.players[0];
		Assert.Equal(101, first.modelID);
		Assert.Equal("Flash", first.modelDescriptor.nick);
		// tattoo 10 (+3 to ability 1) and shoes 55 (+4 to ability 4) are worn
		Assert.Equal(63, first.values[0]);
		Assert.Equal(69, first.values[3]);
		Assert.Equal(9, first.slots[6].uid);
		Assert.True(first.slots[6].uses > 0);
		Assert.Equal(-1, first.slots[0].uses);
		Assert.Same(team.players[1], team.getPlayerByModelID(104));

		first.aplicarObjeto(first.slots[0].id, true);
		Assert.Equal(60, first.values[0]);

		teamDescriptor.parseCardsDescriptor("cartas=10001:2" + L + "10003:1" + L + ";slot_q1_1=10002;slot_q2_3=10004", team);
		Assert.Equal(2, team.cards.Count);
		Assert.Equal(10002, team.cardSlots[0]);
		Assert.Equal(10004, team.cardSlots[5]);
		Assert.Equal(-1, team.cardSlots[1]);
		Assert.False(team.putCardSlot(10002, 1));
		Assert.False(team.putCardSlot(10003, 1));
		Assert.True(team.putCardSlot(10001, 1));

		teamDescriptor.parseInvetoryDescriptor("ropa=70:0:3:0" + L, team);
		teamDescriptor.itemDescriptor wristband = team.clothes[0];
		team.extractCloth(wristband.clone());
		Assert.Equal(2, wristband.count);
		team.addCloth(new teamDescriptor.itemDescriptor { id = 70, count = 1 });
		Assert.Equal(3, wristband.count);

		teamDescriptor.parseStatsDescriptor("equipo=10,6,4,4550,3000,7000,12.5,3.1,2,1,0.5,4,0,1,2,0,3;jugadores=5001,3,2,1,5000,2500,8000,10.5,2,1,1,0,3,0,1,1,0,2" + L, team);
		Assert.Equal(12.5f, team.stats[6]);
		Assert.Equal(10.5f, first.stats[6]);
		Assert.Null(team.players[1].stats);
	}
}
