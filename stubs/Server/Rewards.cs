// Part of the stand-in for the game's servers.
// What a team takes from an online match, sent with the end of the game (CMSGMNGEndGame) in the form the
// client's TChestBall reads: "team|chest type|exp won|coins won|level|exp|slot type|model...;player|level|exp|...;player|ability|gain|...".
// The winner takes 100 coins and 120 experience, and a chest (type 1..3) of 3, 6 or 9 prizes, each a slot type
// and model: 1 a player (one at most, while the squad has room), 2 a cloth, 5 a card, 101 coins (the amount).
// The loser takes 50 coins, 40 experience and no chest (type 0). The first five of the squad earn half the team's
// experience, the next five a quarter. Levels follow the client's Utils: level n runs from 50·n·(n-1) experience up to
// 50·(n+1)·n. A player who goes up gains 2 points a level in one ability.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

static class Rewards
{
	public const int maxLevel = 30;
	static Random random = new Random();

	public static int levelByExp(int _exp)
	{
		int level = 1;
		while (level < maxLevel && _exp >= 50 * (level + 1) * level)
			level++;
		return level;
	}

	/// <summary>
	/// Adds to team _team what the match gave it (coins, prizes, experience of the team and of the ten
	/// called up) and answers the chest as the client reads it; "" for a team unknown or without owner.
	/// </summary>
	public static string chest(uint _team, bool _won)
	{
		lock (Data.all)
		{
			Team t = Data.teamById(_team.ToString());
			if (t == null || t.owner == null)
				return "";
			int type = _won ? 1 + random.Next(3) : 0, coins = _won ? 100 : 50, exp = _won ? 120 : 40;
			t.points += coins;
			t.exp += exp;
			t.level = Math.Max(t.level, levelByExp(t.exp));
			string players = "", gains = "";
			foreach (Player p in t.players.Take(10))
			{
				int before = levelByExp(p.exp);
				p.exp += t.players.IndexOf(p) < 5 ? exp / 2 : exp / 4;
				int up = levelByExp(p.exp) - before;
				if (up > 0)
				{
					int ability = 1 + random.Next(14);
					p.level += up;
					p.values[ability - 1] += 2 * up;
					gains += p.id + "|" + ability + "|" + 2 * up + "|";
				}
				players += p.id + "|" + p.level + "|" + p.exp + "|";
			}
			List<int> slots = new List<int>();
			for (int i = 0; i < 3 * type; i++)
				slots.AddRange(prize(t, slots.Where((s, j) => j % 2 == 0).Contains(1)));
			return t.id + "|" + type + "|" + exp + "|" + coins + "|" + t.level + "|" + t.exp + string.Concat(slots.Select(s => "|" + s)) + ";" + players + ";" + gains;
		}
	}

	/// <summary>
	/// One prize, added to the team: its slot type and model (the amount for coins); a player, a cloth, a
	/// card or coins, one in four each, of the team's level (a player up to one more).
	/// </summary>
	static int[] prize(Team _t, bool _hasPlayer)
	{
		int kind = random.Next(4);
		XElement[] players = Data.tienda.Elements("jugador").Where(e => (int)e.Attribute("nivel") <= _t.level + 1 && !_t.players.Exists(p => p.model == (int)e.Attribute("id"))).ToArray();
		XElement[] items = Data.tienda.Elements(kind == 1 ? "ropa" : "carta").Where(e => (int)e.Attribute("nivel") <= _t.level).ToArray();
		if (kind == 0 && !_hasPlayer && players.Length > 0 && _t.players.Count < 15)
		{
			int model = (int)players[random.Next(players.Length)].Attribute("id");
			_t.players.Add(Data.player(model, _t.players.Max(p => p.number) + 1));
			return new[] { 1, model };
		}
		if ((kind == 1 || kind == 2) && items.Length > 0)
		{
			XElement e = items[random.Next(items.Length)];
			int id = (int)e.Attribute("id"), days = (int?)e.Attribute("usos_dias") ?? 0;
			List<Item> list = e.Name == "carta" ? _t.cards : _t.clothes;
			Item stack = list.Find(x => x.id == id && x.uid == 0);
			if (days > 0)
				list.Add(new Item { id = id, uid = ++Data.lastId, count = 1, end = DateTime.Now.AddDays(days).ToString("yyyyMMddHHmmss") });
			else if (stack != null)
				stack.count++;
			else
				list.Add(new Item { id = id, count = 1 });
			return new[] { e.Name == "carta" ? 5 : 2, id };
		}
		int amount = 50 * (1 + random.Next(3));
		_t.points += amount;
		return new[] { 101, amount };
	}
}
