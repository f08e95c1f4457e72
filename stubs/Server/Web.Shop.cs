// Part of the stand-in for the game's servers.
// The shop (tiendaWS): buy and sell, as confirmarCompraVentaGC and renovacionGC post them (equipo_id, unidades,
// moneda 0 bitoons / 1 duddies, objeto_tipo 1 player, 2 cloth, 5 card, 9 pack, 10 gashaball, objeto_id), against
// the Tienda catalogue, for a team of the session's account. Bitoons are the owner's, duddies the team's points; a sale pays duddies. A reply gives the balances
// (credito, puntos), then a pack's six cards (carta1..carta6), a gashaball's prize (ropa0) and a timed cloth's
// own id (id, a list) and end (caduca). A sold player's clothes go to the wardrobe. -1: no such team, item or unit
// count; -2: coins short; -3: the team may not have it (level, already owned, squad full, starter, not owned).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

static partial class Web
{
	static readonly Random s_random = new Random();
	static readonly string[] s_tags = { null, "jugador", "ropa", null, null, "carta", null, null, null, "sobre", "gashaball" };

	static string comprar(Dictionary<string, string> f)
	{
		Team t = ownTeam(f, "equipo_id");
		int units, coin, type, id;
		if (t == null || !deal(f, out units, out coin, out type, out id))
			return "-1";
		XElement e = Data.tienda.Elements(s_tags[type]).FirstOrDefault(x => (int)x.Attribute("id") == id);
		if (e == null || ((int?)e.Attribute("estado") & 1) != 1 || units > 1 && type != 2 && type != 5)
			return "-1";
		int price = coin == 0 ? (int)(float)e.Attribute("precio") : (int?)e.Attribute("puntos") ?? 0;
		// the machine takes anyone's coins; the rest asks for the team's level
		if (price == 0 || type != 10 && (int?)e.Attribute("nivel") > t.level)
			return "-3";
		if (type == 1 && (t.players.Exists(p => p.model == id) || t.players.Count >= 15))
			return "-3";
		if ((coin == 0 ? t.owner.bitoones : t.points) < price * units)
			return "-2";
		if (coin == 0)
			t.owner.bitoones -= price * units;
		else
			t.points -= price * units;

		string reply = "";
		switch (type)
		{
			case 1:
				t.players.Add(Data.player(id, t.players.Select(p => p.number).DefaultIfEmpty(3).Max() + 1));
				break;
			case 2:
				reply = addCloth(t, e, units);
				break;
			case 5:
				addItem(t.cards, id, units);
				break;
			case 9:
				// six cards on sale up to the pack's level
				XElement[] cards = Data.tienda.Elements("carta").Where(c => ((int)c.Attribute("estado") & 1) == 1 && (int)c.Attribute("nivel") <= (int)e.Attribute("nivel")).ToArray();
				for (int i = 1; i <= 6; i++)
				{
					int card = (int)cards[s_random.Next(cards.Length)].Attribute("id");
					addItem(t.cards, card, 1);
					reply += ";carta" + i + "=" + card;
				}
				break;
			case 10:
				int prize = (int)Data.tienda.Elements("gashaballitem").Where(x => (int)x.Attribute("gashaball_id") == id)
					.OrderBy(x => s_random.Next()).First().Attribute("item_id");
				reply = ";ropa0=" + prize + addCloth(t, Data.tienda.Elements("ropa").First(x => (int)x.Attribute("id") == prize), 1);
				break;
		}
		return balance(t) + reply;
	}

	static string vender(Dictionary<string, string> f)
	{
		Team t = ownTeam(f, "equipo_id");
		int units, coin, type, id;
		if (t == null || !deal(f, out units, out coin, out type, out id) || type == 9 || type == 10)
			return "-1";
		Item item = null;
		int model = id;
		if (type == 1)
		{
			int i = t.players.FindIndex(p => p.id == id);
			if (i < 0 || units != 1)
				return "-1";
			if (i < 5)
				return "-3";
			model = t.players[i].model;
		}
		else
		{
			List<Item> items = type == 2 ? t.clothes : t.cards;
			item = id < 0 ? items.Find(x => x.uid == -id) : items.Find(x => x.id == id && x.uid == 0) ?? items.Find(x => x.id == id);
			if (item == null || item.count < units)
				return "-3";
			model = item.id;
		}
		XElement e = Data.tienda.Elements(s_tags[type]).First(x => (int)x.Attribute("id") == model);
		// as the dialog shows it: a tenth of the duddies price, or else the bitoons price
		int duddies = (int?)e.Attribute("puntos") ?? 0;
		int pay = (int)((duddies != 0 ? duddies * 0.1f : (int)(float)e.Attribute("precio")) * units);
		t.points += pay;
		if (type == 1)
		{
			Player p = t.players.Find(x => x.id == id);
			foreach (Item worn in p.slots)
				if (worn.uid != 0)
					t.clothes.Add(worn);
				else if (worn.id != 0)
					addItem(t.clothes, worn.id, worn.count);
			t.players.Remove(p);
		}
		else if ((item.count -= units) == 0)
			(type == 2 ? t.clothes : t.cards).Remove(item);
		return balance(t);
	}

	static bool deal(Dictionary<string, string> f, out int units, out int coin, out int type, out int id)
	{
		coin = type = id = 0;
		return int.TryParse(f.GetValueOrDefault("unidades"), out units) && units > 0 && int.TryParse(f.GetValueOrDefault("moneda"), out coin)
			&& (coin == 0 || coin == 1) && int.TryParse(f.GetValueOrDefault("objeto_tipo"), out type) && type > 0 && type < s_tags.Length
			&& s_tags[type] != null && int.TryParse(f.GetValueOrDefault("objeto_id"), out id);
	}

	static string balance(Team t)
	{
		return "credito=" + t.owner.bitoones + ";puntos=" + t.points;
	}

	static void addItem(List<Item> items, int id, int units)
	{
		Item stack = items.Find(x => x.id == id && x.uid == 0);
		if (stack != null)
			stack.count += units;
		else
			items.Add(new Item { id = id, count = units });
	}

	/// <summary>
	/// A cloth with a duration (usos_dias) is one item of its own, with an end; the others stack.
	/// </summary>
	static string addCloth(Team t, XElement e, int units)
	{
		int id = (int)e.Attribute("id");
		int? days = (int?)e.Attribute("usos_dias");
		if (days == null)
		{
			addItem(t.clothes, id, units);
			return "";
		}
		Item item = new Item { id = id, uid = ++Data.lastId, count = units, end = DateTime.Now.AddDays(days.Value).ToString("yyyyMMddHHmmss") };
		t.clothes.Add(item);
		return ";id=" + item.uid + "\x01;caduca=" + item.end;
	}
}

partial class Team
{
	public List<Item> cards = new List<Item>(), clothes = new List<Item>();	// outside the deck; not worn
}
