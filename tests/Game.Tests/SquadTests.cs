extern alias server;

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Web = server::Web;
using Data = server::Data;

// The squad's services of the server stand-in (stubs/Server/Web.Squad.cs) in-process, posted as the
// screens post them and read back through the client's own parsers; and the screens over their replies.
public class SquadTests : Scene
{
	static readonly object s_lock = new object();

	static server::Team team()
	{
		StreamingDaemon.load("BBDD");
		server::Account ana = Data.accounts.Find(a => a.user == "ana");
		ana.session = "squad";
		return ana.teams[0];
	}

	static Dictionary<string, string> form(params string[] _kv)
	{
		Dictionary<string, string> f = new Dictionary<string, string> { { "idsesion", "squad" } };
		for (int i = 0; i < _kv.Length; i += 2)
			f[_kv[i]] = _kv[i + 1];
		return f;
	}

	[Fact]
	public void ReorderedSquadIsReloadedInItsNewOrderAndAPostMissingAPlayerIsRefused()
	{
		lock (s_lock)
		{
			server::Team t = team();
			teamDescriptor client = teamDescriptor.parseDescriptor(t.reply());
			// plantillaGC.onDropPlayer: a starter swapped with a bench player, then sendPlantilla's pos1..posN
			teamDescriptor.playerDescriptor starter = client.players[0];
			client.players[0] = client.players[5];
			client.players[5] = starter;
			Dictionary<string, string> f = form("idEquipo", client.id.ToString());
			for (int i = 0; i < client.players.Length; i++)
				f["pos" + (i + 1)] = client.players[i].id.ToString();
			Assert.Equal("0", Web.grabar_plantilla(f));
			int[] order = teamDescriptor.parseDescriptor(t.reply()).players.Select(p => p.id).ToArray();
			Assert.Equal(client.players.Select(p => p.id), order);

			f["pos2"] = f["pos1"];
			Assert.Equal("-2", Web.grabar_plantilla(f));
			Assert.Equal(order, teamDescriptor.parseDescriptor(t.reply()).players.Select(p => p.id));
		}
	}

	[Fact]
	public void ChangedOutfitIsWornAfterReloadAndAClothOutOfItsSlotTypeIsRefused()
	{
		lock (s_lock)
		{
			server::Team t = team();
			teamDescriptor client = teamDescriptor.parseDescriptor(t.reply());
			teamDescriptor.parseInvetoryDescriptor(Web.consultar_armario_equipo(form("equipo_id", client.id.ToString())), client);
			int wristbands = client.clothes.Find(c => c.id == 70).count;
			teamDescriptor.playerDescriptor p = client.players[0];
			// equiparGC.sendPlayer: client slot 0..6 posted as slot7, slot6, slot2, slot1, slot4, slot3, slot5
			string[] fields = { "slot7", "slot6", "slot2", "slot1", "slot4", "slot3", "slot5" };
			Dictionary<string, string> f = form("jugador_id", p.id.ToString());
			for (int i = 0; i < 7; i++)
				f[fields[i]] = (p.slots[i].uid != 0 ? -p.slots[i].uid : p.slots[i].id).ToString();
			f["slot4"] = "70";
			Assert.Equal("0", Web.vestir(f));
			teamDescriptor reloaded = teamDescriptor.parseDescriptor(t.reply());
			teamDescriptor.parseInvetoryDescriptor(Web.consultar_armario_equipo(form("equipo_id", client.id.ToString())), reloaded);
			Assert.Equal(70, reloaded.getPlayerByModelID(p.modelID).slots[4].id);
			Assert.Equal(wristbands - 1, reloaded.clothes.Where(c => c.id == 70).Sum(c => c.count));

			// basic shoes (type 1) in an armband slot
			f["slot2"] = "54";
			Assert.Equal("-3", Web.vestir(f));
			Assert.Equal(0, teamDescriptor.parseDescriptor(t.reply()).getPlayerByModelID(p.modelID).slots[2].id);
		}
	}

	[Fact]
	public void ChangedDeckIsReloadedWithItsCardTakenFromTheTeamsAndTheDecksRulesHold()
	{
		lock (s_lock)
		{
			server::Team t = team();
			teamDescriptor client = teamDescriptor.parseDescriptor(t.reply());
			string id = client.id.ToString();
			teamDescriptor.parseCardsDescriptor(Web.consultar_carta_equipo(form("equipo_id", id)), client);
			int owned = client.cards.Find(c => c.id == 10002).count;
			// cartasGC.sendSlotsCards: the filled slots as slot_q<quarter>_<position>
			Assert.True(client.putCardSlot(10002, 1));
			Dictionary<string, string> f = form("idEquipo", id);
			for (int i = 0; i < 12; i++)
				if (client.cardSlots[i] >= 0)
					f["slot_q" + (i / 3 + 1) + "_" + (i % 3 + 1)] = client.cardSlots[i].ToString();
			Assert.Equal("0", Web.grabar_mazo(f));
			teamDescriptor reloaded = teamDescriptor.parseDescriptor(t.reply());
			teamDescriptor.parseCardsDescriptor(Web.consultar_carta_equipo(form("equipo_id", id)), reloaded);
			Assert.Equal(client.cardSlots, reloaded.cardSlots);
			Assert.Equal(owned - 1, reloaded.cards.Where(c => c.id == 10002).Sum(c => c.count));

			f["slot_q1_3"] = f["slot_q1_2"];	// twice in a quarter
			Assert.Equal("-2", Web.grabar_mazo(f));
			f["slot_q1_3"] = "10003";		// the tattoo remover is not for the deck
			Assert.Equal("-2", Web.grabar_mazo(f));
			f["slot_q1_3"] = "10006";		// not owned
			Assert.Equal("-3", Web.grabar_mazo(f));
		}
	}

	[Fact]
	public void TattooRemovalUsesUpTheRemoverCardAndTalentPointsAreSpentUntilNoneAreLeft()
	{
		lock (s_lock)
		{
			server::Team t = team();
			string id = t.id.ToString();
			List<server::Player> tattooed = t.players.FindAll(p => p.slots[0].id != 0);
			Assert.Equal("0", Web.quitar_tatuaje(form("equipo_id", id, "jugador_id", tattooed[0].id.ToString(), "slot6", "-1", "slot7", "0")));
			Assert.Equal(0, tattooed[0].slots[0].id);
			Assert.DoesNotContain(t.cards, c => c.id == 10003);
			Assert.Equal("-3", Web.quitar_tatuaje(form("equipo_id", id, "jugador_id", tattooed[1].id.ToString(), "slot6", "-1", "slot7", "0")));

			string player = t.players[0].id.ToString();
			string reply = Web.asignar_talento(form("equipo_id", id, "jugador_id", player, "talento_id", "2"));
			System.Collections.Hashtable r = newWSDaemon.split(reply, ';');
			Assert.Equal(t.talents.ToString(), r["talentos"]);
			while (t.talents > 0)
				Web.asignar_talento(form("equipo_id", id, "jugador_id", player, "talento_id", "2"));
			Assert.Equal("-3", Web.asignar_talento(form("equipo_id", id, "jugador_id", player, "talento_id", "1")));
		}
	}

	[Fact]
	public void StatisticsAndTrophiesShowTheServersFigures()
	{
		lock (s_lock)
		{
			Player.rethrow = true;
			server::Team t = team();
			Stats.currentTeam = teamDescriptor.parseDescriptor(t.reply());
			teamDescriptor.parseStatsDescriptor(Web.estadisticas(form("idEquipo", t.id.ToString())), Stats.currentTeam);
			Assert.Equal(new float[17], Stats.currentTeam.stats);
			Assert.All(Stats.currentTeam.players, p => Assert.Equal(0, p.stats[0]));

			if (newRoot.instance == null)
				new GameObject("ui").AddComponent<newRoot>();
			trofeosGC.m_palmares = Web.consultar_palmares(form("equipo_id", t.id.ToString()));
			newRoot.loadMovie("trofeos", null, null);
			Player.frame();
			newCharacter slot = newRoot.root.getChildByName("trofeos.mcTrofeos.contenedor.mcTrofeo0");
			Assert.True(slot.visible);
			Assert.Equal(Utils.getWeeklyByID(3), slot.getChildByName("txtNombreTrofeo").text);
			Assert.Equal("02", slot.getChildByName("txtCantidad").text);
			Assert.False(newRoot.root.getChildByName("trofeos.mcTrofeos.contenedor.mcTrofeo1").visible);
			(newRoot.root.getChildByName("trofeos") as newSprite).unloadMovie();
			Player.frame();
		}
	}

	[Fact]
	public void RollingOverACardShowsItsTooltip()
	{
		lock (s_lock)
		{
			Player.rethrow = true;
			Stats.currentTeam = teamDescriptor.parseDescriptor(team().reply());
			if (newRoot.instance == null)
				new GameObject("ui").AddComponent<newRoot>();
			newRoot.loadMovie("tooltips", null, null);
			newRoot.loadMovie("cartas", null, null);
			newCharacter card = newRoot.root.getChildByName("cartas.mcCuarto0.mcCarta0");
			card.userValue = 10003;
			Player.mouse(card.gameObject, "OnMouseEnter");
			newCharacter tip = newRoot.root.getChildByName("tooltips.mcToolTipCarta");
			Assert.True(tip.visible && tip.parent.visible);
			Assert.Equal(newLocalization.getTextByID(22, 10003).ToUpper(), tip.getChildByName("mcCarta.txtNombre").text);
			Player.mouse(card.gameObject, "OnMouseExit");
			Assert.False(tip.parent.visible);
			(newRoot.root.getChildByName("cartas") as newSprite).unloadMovie();
			(newRoot.root.getChildByName("tooltips") as newSprite).unloadMovie();
			Player.frame();
		}
	}
}
