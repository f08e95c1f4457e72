using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// A team as the game knows it: squad, kit, coins, cards, wardrobe and the rendered models.
/// </summary>
public class teamDescriptor
{
	/// <summary>
	/// A cloth or a card owned: id 0 is an empty slot, uid 0 a stack of count units, uses -1 no end.
	/// </summary>
	public class itemDescriptor
	{
		public int id = 0;
		public int uid = 0;
		public int count = 0;
		public int uses = -1;
		public DateTime end = Stats.emptyDate;

		/// <summary>
		/// One unit of this item.
		/// </summary>
		public itemDescriptor clone()
		{
			return new itemDescriptor { id = id, uid = uid, count = 1, uses = uses, end = end };
		}

		public void clean()
		{
			id = 0;
			uid = 0;
			count = 0;
			uses = -1;
			end = Stats.emptyDate;
		}

		/// <summary>
		/// The item lasts until _end: uses becomes the days left.
		/// </summary>
		public void setEndDate(DateTime _end)
		{
			end = _end;
			uses = Math.Max(0, (int)Math.Ceiling((_end - Stats.DateTimeNow).TotalDays));
		}
	}

	public class playerDescriptor
	{
		public int id;
		public int modelID;
		public int level;
		public int exp;
		public int number;
		public int faltas;
		public float fatige;
		public int[] values = new int[15];
		public itemDescriptor[] slots = new itemDescriptor[7];
		public float[] stats = null;

		public GameObject gameObject;
		public Texture2D texture;
		public Texture2D front;
		public AssetBundle bundle;

		public playerDescriptor()
		{
			for (int i = 0; i < slots.Length; i++)
				slots[i] = new itemDescriptor();
		}

		public playerModelDescriptor modelDescriptor { get { return playerModelDescriptor.getByID(modelID).Value; } }

		/// <summary>
		/// Adds the cloth's modifiers to the abilities (property 1..15), or takes them away when
		/// _remove. Percentages are of the model's own ability.
		/// </summary>
		public void aplicarObjeto(clothDescriptor? _cloth, bool _remove)
		{
			if (_cloth == null)
				return;
			playerModelDescriptor? model = playerModelDescriptor.getByID(modelID);
			foreach (clothDescriptor.Modifier mod in _cloth.Value.modifiers)
			{
				if (mod.property < 1 || mod.property > 15)
					continue;
				int delta = mod.value;
				if (mod.modifier == 3 || mod.modifier == 4)
					delta = model.HasValue ? model.Value.values[mod.property - 1] * mod.value / 100 : 0;
				if (mod.modifier == 2 || mod.modifier == 4)
					delta = -delta;
				values[mod.property - 1] += _remove ? -delta : delta;
			}
		}

		public void aplicarObjeto(int _clothId, bool _remove)
		{
			aplicarObjeto(clothDescriptor.getByID(_clothId), _remove);
		}

		public void release()
		{
			if (gameObject != null)
				Object.Destroy(gameObject);
			if (texture != null)
				Object.Destroy(texture);
			if (front != null)
				Object.Destroy(front);
			gameObject = null;
			texture = null;
			front = null;
		}
	}

	public uint id;
	public string name = string.Empty;
	public string nick = string.Empty;
	public string shortName = string.Empty;
	public int level;
	public int exp;
	public int bitoons;
	public int duddies;
	public int talPoints;
	public int teamFouls;
	public int ranking;
	public int pwp;
	public int play;
	public int win;
	public bool fake = false;

	public int tshirt = 1;
	public int shorts = 1;
	public Color color11 = Color.white, color12 = Color.white, color13 = Color.white;
	public Color color21 = Color.white, color22 = Color.white, color23 = Color.white;
	public Texture2D texture;

	public playerDescriptor[] players = new playerDescriptor[0];
	public List<itemDescriptor> cards = new List<itemDescriptor>();
	public List<itemDescriptor> clothes = new List<itemDescriptor>();
	public int[] cardSlots = new int[12] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
	public int[] cardsUsed = new int[12];
	public float[] stats = null;
	public List<LigueRival> ligueOpps = new List<LigueRival>();

	private teamDescriptor()
	{
	}

	/// <summary>
	/// A team made only to show models (the shop's preview): one player for each model, kit
	/// _tshirt/_shorts in colours _color1.._color3.
	/// </summary>
	public teamDescriptor(int _tshirt, int _shorts, Color _color1, Color _color2, Color _color3, int[] _models)
	{
		fake = true;
		tshirt = _tshirt;
		shorts = _shorts;
		color11 = color21 = _color1;
		color12 = color22 = _color2;
		color13 = color23 = _color3;
		players = new playerDescriptor[_models.Length];
		for (int i = 0; i < _models.Length; i++)
		{
			players[i] = new playerDescriptor { id = _models[i], modelID = _models[i], number = i + 1 };
			playerModelDescriptor? model = playerModelDescriptor.getByID(_models[i]);
			if (model.HasValue)
			{
				players[i].level = model.Value.initLevel;
				Array.Copy(model.Value.values, players[i].values, 15);
			}
		}
	}

	public playerDescriptor getPlayerByModelID(int _modelID)
	{
		foreach (playerDescriptor player in players)
			if (player.modelID == _modelID)
				return player;
		return null;
	}

	public void release()
	{
		foreach (playerDescriptor player in players)
			if (player != null)
				player.release();
		if (texture != null)
			Object.Destroy(texture);
		texture = null;
	}

	#region Cards
	public void addCard(int _id, int _count)
	{
		if (_id <= 0 || _count <= 0)
			return;
		itemDescriptor card = cards.Find(delegate(itemDescriptor _card) { return _card.id == _id; });
		if (card != null)
			card.count += _count;
		else
			cards.Add(new itemDescriptor { id = _id, count = _count });
	}

	public void extractCard(int _id, int _count)
	{
		itemDescriptor card = cards.Find(delegate(itemDescriptor _card) { return _card.id == _id; });
		if (card == null)
			return;
		card.count -= _count;
		if (card.count <= 0)
			cards.Remove(card);
	}

	/// <summary>
	/// Empties the slot and returns the card that was in it (negative if none).
	/// </summary>
	public int removeCardSlot(int _slot)
	{
		int card = cardSlots[_slot];
		cardSlots[_slot] = -1;
		return card;
	}

	/// <summary>
	/// A quarter (three slots) holds a card once, and cards of type 2 are not for the deck.
	/// </summary>
	public bool putCardSlot(int _id, int _slot)
	{
		if (_id > 0)
		{
			cardDescriptor? card = cardDescriptor.getByID(_id);
			if (card.HasValue && card.Value.type == 2)
				return false;
			int first = _slot / 3 * 3;
			for (int i = first; i < first + 3; i++)
				if (i != _slot && cardSlots[i] == _id)
					return false;
		}
		cardSlots[_slot] = _id;
		return true;
	}
	#endregion

	#region Clothes
	/// <summary>
	/// Items with a uid are kept one by one; the others stack by id.
	/// </summary>
	public void addCloth(itemDescriptor _item)
	{
		if (_item.id == 0)
			return;
		itemDescriptor stack = _item.uid != 0 ? null : clothes.Find(delegate(itemDescriptor _cloth) { return _cloth.id == _item.id && _cloth.uid == 0; });
		if (stack != null)
			stack.count += _item.count;
		else
		{
			itemDescriptor item = _item.clone();
			item.count = _item.count;
			clothes.Add(item);
		}
	}

	public void extractCloth(itemDescriptor _item)
	{
		itemDescriptor cloth = _item.uid != 0 ? clothes.Find(delegate(itemDescriptor _cloth) { return _cloth.uid == _item.uid; })
			: clothes.Find(delegate(itemDescriptor _cloth) { return _cloth.id == _item.id && _cloth.uid == 0; })
			?? clothes.Find(delegate(itemDescriptor _cloth) { return _cloth.id == _item.id; });
		if (cloth == null)
			return;
		cloth.count -= _item.count;
		if (cloth.count <= 0)
			clothes.Remove(cloth);
	}
	#endregion

	#region Parse
	static int toInt(Hashtable _table, string _key)
	{
		return _table.ContainsKey(_key) ? int.Parse(_table[_key] as string) : 0;
	}

	static string[] toList(Hashtable _table, string _key)
	{
		object value = _table[_key];
		if (value == null || (value as string) == string.Empty)
			return new string[0];
		return value as string[] ?? new string[] { value as string };
	}

	static Color toColor(string _hex)
	{
		return new Color(Convert.ToInt32(_hex.Substring(0, 2), 16) / 255f, Convert.ToInt32(_hex.Substring(2, 2), 16) / 255f, Convert.ToInt32(_hex.Substring(4, 2), 16) / 255f);
	}

	/// <summary>
	/// An item is "id:uid:count:caduca", caduca yyyyMMddHHmmss or 0 for none.
	/// </summary>
	static itemDescriptor parseItem(string _text)
	{
		string[] f = _text.Split(':');
		itemDescriptor item = new itemDescriptor { id = int.Parse(f[0]), uid = int.Parse(f[1]), count = int.Parse(f[2]) };
		if (f[3] != "0")
			item.setEndDate(Stats.parseDate(f[3]));
		return item;
	}

	/// <summary>
	/// Reply of datos_equipo_alineacion.jsp, "key=value" split on ';' (lists split on Stats.LFChar):
	///   id nombre nick abreviatura nivel exp bitoones puntos talentos faltas ranking pwp jugados ganados
	///   camiseta pantalon colores=RRGGBB,x6 (first kit 1..3, second kit 1..3)
	///   jugadores=list of "id,modelo,nivel,exp,dorsal,v1..v15,item slot0..slot6" in line-up order,
	///   an item being "id:uid:count:caduca" (caduca yyyyMMddHHmmss or 0; empty slot 0:0:0:0).
	/// v1..v15 are the abilities without clothes; the equipped clothes are applied here.
	/// </summary>
	public static teamDescriptor parseDescriptor(string _text)
	{
		Hashtable t = newWSDaemon.split(_text, ';');
		teamDescriptor team = new teamDescriptor();
		team.id = (uint)toInt(t, "id");
		team.name = t["nombre"] as string ?? string.Empty;
		team.nick = t["nick"] as string ?? string.Empty;
		team.shortName = t["abreviatura"] as string ?? team.nick;
		team.level = toInt(t, "nivel");
		team.exp = toInt(t, "exp");
		team.bitoons = toInt(t, "bitoones");
		team.duddies = toInt(t, "puntos");
		team.talPoints = toInt(t, "talentos");
		team.teamFouls = toInt(t, "faltas");
		team.ranking = toInt(t, "ranking");
		team.pwp = toInt(t, "pwp");
		team.play = toInt(t, "jugados");
		team.win = toInt(t, "ganados");
		if (t.ContainsKey("camiseta"))
			team.tshirt = toInt(t, "camiseta");
		if (t.ContainsKey("pantalon"))
			team.shorts = toInt(t, "pantalon");
		if (t.ContainsKey("colores"))
		{
			string[] c = (t["colores"] as string).Split(',');
			team.color11 = toColor(c[0]);
			team.color12 = toColor(c[1]);
			team.color13 = toColor(c[2]);
			team.color21 = toColor(c[3]);
			team.color22 = toColor(c[4]);
			team.color23 = toColor(c[5]);
		}

		string[] list = toList(t, "jugadores");
		team.players = new playerDescriptor[list.Length];
		for (int i = 0; i < list.Length; i++)
		{
			string[] f = list[i].Split(',');
			playerDescriptor player = new playerDescriptor();
			player.id = int.Parse(f[0]);
			player.modelID = int.Parse(f[1]);
			player.level = int.Parse(f[2]);
			player.exp = int.Parse(f[3]);
			player.number = int.Parse(f[4]);
			for (int v = 0; v < 15; v++)
				player.values[v] = int.Parse(f[5 + v]);
			for (int s = 0; s < 7; s++)
			{
				player.slots[s] = parseItem(f[20 + s]);
				if (player.slots[s].id != 0 && player.slots[s].uses != 0)
					player.aplicarObjeto(player.slots[s].id, false);
			}
			team.players[i] = player;
		}
		return team;
	}

	/// <summary>
	/// Reply of consultar_carta_equipo.jsp: cartas=list of "id:count" (the cards outside the deck)
	/// and the deck as slot_q1_1 .. slot_q4_3 (card id, -1 or missing for none), as grabar_mazo.jsp posts it.
	/// </summary>
	public static void parseCardsDescriptor(string _text, teamDescriptor _team)
	{
		Hashtable t = newWSDaemon.split(_text, ';');
		_team.cards.Clear();
		foreach (string card in toList(t, "cartas"))
		{
			string[] f = card.Split(':');
			_team.addCard(int.Parse(f[0]), int.Parse(f[1]));
		}
		for (int i = 0; i < 12; i++)
		{
			string key = "slot_q" + (i / 3 + 1) + "_" + (i % 3 + 1);
			_team.cardSlots[i] = t.ContainsKey(key) ? toInt(t, key) : -1;
			_team.cardsUsed[i] = 0;
		}
	}

	/// <summary>
	/// Reply of consultar_armario_equipo.jsp: ropa=list of items "id:uid:count:caduca" (not the
	/// ones worn).
	/// </summary>
	public static void parseInventoryDescriptor(string _text, teamDescriptor _team)
	{
		Hashtable t = newWSDaemon.split(_text, ';');
		_team.clothes.Clear();
		foreach (string item in toList(t, "ropa"))
			_team.clothes.Add(parseItem(item));
	}

	/// <summary>
	/// Reply of estadisticas.jsp: equipo=17 numbers split on ',' and jugadores=list of
	/// "playerId,17 numbers" (decimal point '.').
	/// </summary>
	public static void parseStatsDescriptor(string _text, teamDescriptor _team)
	{
		Hashtable t = newWSDaemon.split(_text, ';');
		_team.stats = parseStats((t["equipo"] as string).Split(','), 0);
		foreach (string line in toList(t, "jugadores"))
		{
			string[] f = line.Split(',');
			foreach (playerDescriptor player in _team.players)
				if (player.id == int.Parse(f[0]))
					player.stats = parseStats(f, 1);
		}
	}

	static float[] parseStats(string[] _values, int _first)
	{
		float[] stats = new float[17];
		for (int i = 0; i < 17 && _first + i < _values.Length; i++)
			stats[i] = float.Parse(_values[_first + i], System.Globalization.CultureInfo.InvariantCulture);
		return stats;
	}
	#endregion
}
