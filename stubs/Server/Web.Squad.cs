// Part of the stand-in for the game's servers.
// The squad's services (publicWS): line-up, statistics, trophies, outfit, tattoo removal, card deck, cards and
// wardrobe, talent points. Each keeps what it is sent, so the next reply (or datos_equipo_alineacion) shows it.
// Shop (comprar.jsp): renovacionGC renews a worn cloth by posting equipo_id, unidades=1, moneda 0/1,
// objeto_tipo=2, objeto_id=cloth id, and reads credito, puntos and, for a timed cloth, id (list) and caduca;
// the cloth goes to the wardrobe (Team.clothes) and vestir.jsp then wears it.
// Errors: -1 no such team or player (or not the session's), -2 a posted value is wrong, -3 the team lacks it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

static partial class Web
{
	// client slot (0-1 tattoo, 2-3 armband, 4-5 wristband, 6 shoes) -> vestir.jsp field, and the cloth type each takes
	static readonly string[] s_slotFields = { "slot7", "slot6", "slot2", "slot1", "slot4", "slot3", "slot5" };
	static readonly int[] s_slotTypes = { 0, 0, 3, 3, 2, 2, 1 };

	static Team ownTeam(Dictionary<string, string> f, string key)
	{
		Team t = Data.teamById(f.GetValueOrDefault(key));
		return t != null && t.owner != null && t.owner == Data.accountBySession(f) ? t : null;
	}

	static Team playerTeam(Dictionary<string, string> f, out Player p)
	{
		p = null;
		Account a = Data.accountBySession(f);
		foreach (Team t in Data.teams)
			if (t.owner != null && t.owner == a && (p = t.players.Find(x => x.id.ToString() == f.GetValueOrDefault("jugador_id"))) != null)
				return t;
		return null;
	}

	/// <summary>
	/// idEquipo, pos1..posN: every player of the team once, in the new order.
	/// </summary>
	internal static string grabar_plantilla(Dictionary<string, string> f)
	{
		Team t = ownTeam(f, "idEquipo");
		if (t == null)
			return "-1";
		List<Player> order = new List<Player>();
		for (int i = 1; i <= t.players.Count; i++)
		{
			Player p = t.players.Find(x => x.id.ToString() == f.GetValueOrDefault("pos" + i));
			if (p == null || order.Contains(p))
				return "-2";
			order.Add(p);
		}
		t.players = order;
		return "0";
	}

	/// <summary>
	/// idEquipo: the team's 17 figures and each player's (teamDescriptor.parseStatsDescriptor).
	/// </summary>
	internal static string estadisticas(Dictionary<string, string> f)
	{
		Team t = Data.teamById(f.GetValueOrDefault("idEquipo"));
		if (t == null)
			return "-1";
		return "equipo=" + figures(t.results) + ";jugadores=" + string.Concat(t.players.Select(p => p.id + "," + figures(p.results) + "\x01"));
	}

	/// <summary>
	/// The figures of a team's or a player's matches, from the sums of their lines: played, minutes, points,
	/// % free throws, % twos, % threes, then a match's points, rebounds, assists, steals, blocks, turnovers,
	/// minutes, fouls, shots made and tried (twos and threes) and rating.
	/// </summary>
	static string figures(List<Match.Line> m)
	{
		Func<Func<Match.Line, int>, float> sum = x => m.Sum(x);
		Func<Func<Match.Line, int>, Func<Match.Line, int>, float> percent = (made, tried) => sum(tried) == 0 ? 0 : 100 * sum(made) / sum(tried);
		float minutes = sum(l => l.time) / 60000f;
		float[] total = { m.Count, minutes, sum(l => l.points), percent(l => l.ftm, l => l.fta), percent(l => l.t2m, l => l.t2a), percent(l => l.t3m, l => l.t3a) };
		float[] match = { sum(l => l.points), sum(l => l.rebounds), sum(l => l.assists), sum(l => l.steals), sum(l => l.blocks), sum(l => l.turnovers),
			minutes, sum(l => l.fouls), sum(l => l.t2m + l.t3m), sum(l => l.t2a + l.t3a), sum(l => l.rating) };
		return string.Join(",", total.Concat(match.Select(x => x / Math.Max(1, m.Count))).Select(x => Math.Round(x, 1).ToString(CultureInfo.InvariantCulture)));
	}

	/// <summary>
	/// equipo_id: the tournaments won, as XML (trofeosGC: torneo id, cuantos, nombre, trofeo).
	/// </summary>
	internal static string consultar_palmares(Dictionary<string, string> f)
	{
		Team t = Data.teamById(f.GetValueOrDefault("equipo_id"));
		return t == null ? "-1" : t.palmares.ToString(SaveOptions.DisableFormatting);
	}

	/// <summary>
	/// jugador_id, slot1..slot7 (s_slotFields): a catalogue id from a stack, -uid for a cloth of its own, 0 for
	/// none. The clothes come from the player's own slots or the wardrobe; those left over go to the wardrobe.
	/// </summary>
	internal static string vestir(Dictionary<string, string> f)
	{
		Player p;
		Team t = playerTeam(f, out p);
		if (t == null)
			return "-1";
		List<Item> pool = t.clothes.Select(copy).Concat(p.slots.Where(s => s.id != 0).Select(copy)).ToList();
		Item[] slots = new Item[7];
		for (int i = 0; i < 7; i++)
		{
			int v;
			if (!int.TryParse(f.GetValueOrDefault(s_slotFields[i]), out v))
				return "-2";
			slots[i] = v == 0 ? new Item() : take(pool, v);
			if (slots[i] == null || slots[i].id != 0 && clothType(slots[i].id) != s_slotTypes[i])
				return "-3";
		}
		p.slots = slots;
		t.clothes = new List<Item>();
		foreach (Item i in pool)
			if (i.uid != 0)
				t.clothes.Add(i);
			else
				addItem(t.clothes, i.id, i.count);
		return "0";
	}

	static Item copy(Item i)
	{
		return new Item { id = i.id, uid = i.uid, count = i.uid != 0 ? i.count : System.Math.Max(1, i.count), end = i.end };
	}

	static Item take(List<Item> pool, int v)
	{
		Item i = v < 0 ? pool.Find(x => x.uid == -v) : pool.Find(x => x.id == v && x.uid == 0);
		if (i == null)
			return null;
		if (i.uid != 0 || --i.count == 0)
			pool.Remove(i);
		return i.uid != 0 ? i : new Item { id = i.id, count = 1 };
	}

	static int clothType(int id)
	{
		XElement e = Data.tienda.Elements("ropa").FirstOrDefault(x => (int)x.Attribute("id") == id);
		return e == null ? -1 : (int)e.Attribute("tipo");
	}

	/// <summary>
	/// equipo_id, jugador_id, slot7 / slot6 (tattoo slots 0 / 1): 0 removes that tattoo, -1 leaves it. Uses up
	/// one tattoo remover card (10003).
	/// </summary>
	internal static string quitar_tatuaje(Dictionary<string, string> f)
	{
		Player p;
		Team t = playerTeam(f, out p);
		if (t == null || t != Data.teamById(f.GetValueOrDefault("equipo_id")))
			return "-1";
		int[] remove = { f.GetValueOrDefault("slot7") == "0" ? 0 : -1, f.GetValueOrDefault("slot6") == "0" ? 1 : -1 };
		Item card = t.cards.Find(c => c.id == 10003 && c.count > 0);
		if (remove.All(s => s < 0 || p.slots[s].id == 0))
			return "-2";
		if (card == null)
			return "-3";
		foreach (int s in remove)
			if (s >= 0)
				p.slots[s] = new Item();
		if (--card.count == 0)
			t.cards.Remove(card);
		return "0";
	}

	/// <summary>
	/// idEquipo, slot_q1_1..slot_q4_3 (missing = empty): the deck. Its cards come from the team's cards and the
	/// old deck's go back there; a quarter holds a card once and type 2 cards are not for the deck.
	/// </summary>
	internal static string grabar_mazo(Dictionary<string, string> f)
	{
		Team t = ownTeam(f, "idEquipo");
		if (t == null)
			return "-1";
		List<Item> cards = t.cards.Select(copy).ToList();
		foreach (int id in t.deck)
			if (id > 0)
				addItem(cards, id, 1);
		int[] deck = new int[12];
		for (int i = 0; i < 12; i++)
		{
			deck[i] = -1;
			string v = f.GetValueOrDefault("slot_q" + (i / 3 + 1) + "_" + (i % 3 + 1));
			if (v == null)
				continue;
			if (!int.TryParse(v, out deck[i]))
				return "-2";
			XElement e = Data.tienda.Elements("carta").FirstOrDefault(x => (int)x.Attribute("id") == deck[i]);
			if (e == null || (int)e.Attribute("tipo") == 2 || System.Array.IndexOf(deck, deck[i], i / 3 * 3, i % 3) >= 0)
				return "-2";
			if (take(cards, deck[i]) == null)
				return "-3";
		}
		t.deck = deck;
		t.cards = cards;
		return "0";
	}

	/// <summary>
	/// equipo_id: the cards outside the deck and the deck (teamDescriptor.parseCardsDescriptor).
	/// </summary>
	internal static string consultar_carta_equipo(Dictionary<string, string> f)
	{
		Team t = Data.teamById(f.GetValueOrDefault("equipo_id"));
		if (t == null)
			return "-1";
		string reply = "cartas=" + string.Concat(t.cards.Select(c => c.id + ":" + c.count + "\x01")) + (t.cards.Count == 0 ? "\x01" : "");
		for (int i = 0; i < 12; i++)
			reply += ";slot_q" + (i / 3 + 1) + "_" + (i % 3 + 1) + "=" + t.deck[i];
		return reply;
	}

	/// <summary>
	/// equipo_id: the clothes not worn (teamDescriptor.parseInventoryDescriptor).
	/// </summary>
	internal static string consultar_armario_equipo(Dictionary<string, string> f)
	{
		Team t = Data.teamById(f.GetValueOrDefault("equipo_id"));
		return t == null ? "-1" : "ropa=" + string.Concat(t.clothes.Select(c => c + "\x01")) + (t.clothes.Count == 0 ? "\x01" : "");
	}

	/// <summary>
	/// equipo_id, jugador_id, talento_id: one of the team's talent points to that talent of the player (0 only
	/// asks). Answers the points left (talentos) and the player's points in each talent (t&lt;id&gt;).
	/// </summary>
	internal static string asignar_talento(Dictionary<string, string> f)
	{
		Player p;
		Team t = playerTeam(f, out p);
		int talent;
		if (t == null || t != Data.teamById(f.GetValueOrDefault("equipo_id")))
			return "-1";
		if (!int.TryParse(f.GetValueOrDefault("talento_id"), out talent) || talent != 0 && !Data.tienda.Elements("talento").Any(x => (int)x.Attribute("id") == talent))
			return "-2";
		if (talent != 0)
		{
			if (t.talents <= 0)
				return "-3";
			t.talents--;
			t.talentsOf[(p.id, talent)] = t.talentsOf.GetValueOrDefault((p.id, talent)) + 1;
		}
		return "talentos=" + t.talents + string.Concat(Data.tienda.Elements("talento").Select(x => ";t" + (int)x.Attribute("id") + "=" + t.talentsOf.GetValueOrDefault((p.id, (int)x.Attribute("id")))));
	}
}

partial class Team
{
	public int[] deck = Enumerable.Repeat(-1, 12).ToArray();	// slot quarter*3+position: card id, -1 none
	public Dictionary<(int player, int talent), int> talentsOf = new Dictionary<(int, int), int>();
	public List<Match.Line> results = new List<Match.Line>();	// the team's line of each match played
	public XElement palmares = new XElement("palmares");

	/// <summary>
	/// What the seeded teams have besides their players: cards (one tattoo remover), a deck, a wardrobe,
	/// tattoos on the first two players, the first's own and ending tomorrow, and the tournaments won (_trophies).
	/// </summary>
	public void starterKit(string _trophies)
	{
		palmares = XElement.Parse("<palmares>" + _trophies + "</palmares>");
		cards.AddRange(new[] { new Item { id = 10001, count = 2 }, new Item { id = 10002, count = 1 }, new Item { id = 10003, count = 1 }, new Item { id = 10005, count = 1 } });
		deck[0] = 10004;
		deck[3] = 10001;
		clothes.AddRange(new[] { new Item { id = 70, count = 2 }, new Item { id = 80, count = 1 }, new Item { id = 54, count = 1 } });
		players[0].slots[0] = new Item { id = 10, uid = ++Data.lastId, count = 1, end = System.DateTime.Now.AddHours(20).ToString("yyyyMMddHHmmss") };
		players[1].slots[0] = new Item { id = 11, count = 1 };
	}
}
