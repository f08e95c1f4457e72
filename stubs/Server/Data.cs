// Part of the stand-in for the game's servers.
// What the server stand-in keeps in memory: accounts and their teams. Each group of services adds the
// fields it needs to these partial classes in its own file.
// Seeded: users ana/ana and luis/luis with a team each, nuevo/nuevo with none; CPU teams 19449.. (no owner).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

static partial class Data
{
	public static readonly object all = new object();
	public static List<Account> accounts = new List<Account>();
	public static List<Team> teams = new List<Team>();
	public static int lastId = 1000;
	public static XElement tienda = XElement.Load(Path.Combine(assets(), "StreamingAssets", "BBDD", "Tienda.xml"));

	static Data()
	{
		Account ana = account(1, "ana", "Ana"), luis = account(2, "luis", "Luis");
		account(3, "nuevo", "Nuevo");
		team(ana, 78, "Tigres de Ana", "Tigres", "TIG", "E03020,202020,FFFFFF,FFFFFF,E03020,202020")
			.starterKit("<torneo id='3' cuantos='2' nombre='' trofeo='0'/><torneo id='60' cuantos='1' nombre='Copa de Invierno' trofeo='0'/>");
		team(luis, 79, "Lobos de Luis", "Lobos", "LOB", "2040C0,FFFFFF,202020,FFFFFF,2040C0,202020")
			.starterKit("<torneo id='3' cuantos='1' nombre='' trofeo='0'/><torneo id='61' cuantos='3' nombre='Copa de Primavera' trofeo='0'/>");
		string[] cpu = { "Rookies", "Rayos", "Titanes", "Cometas", "Piratas", "Halcones" };
		uint[] ids = { 19449, 19452, 19453, 19462, 19466, 19465 };
		for (int i = 0; i < ids.Length; i++)
		{
			// CPUSubstitutions brings players in from the bench up to slot 10.
			Team t = team(null, ids[i], "CPU " + cpu[i], cpu[i], cpu[i].Substring(0, 3).ToUpper(), "808080,FFFFFF,202020,FFFFFF,808080,202020");
			t.level = i + 1;
			foreach (int model in new[] { 109, 110, 111 })
				t.players.Add(player(model, t.players.Count + 4));
		}
	}

	static string assets()
	{
		DirectoryInfo d = new DirectoryInfo(System.AppContext.BaseDirectory);
		while (!Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources")))
			d = d.Parent;
		return Path.Combine(d.FullName, "Assets");
	}

	static Account account(uint id, string user, string nick)
	{
		Account a = new Account { id = id, user = user, password = user, nick = nick };
		accounts.Add(a);
		return a;
	}

	/// <summary>
	/// A new team of the catalogue's free starting players (models 101..105) and three more.
	/// </summary>
	public static Team team(Account owner, uint id, string name, string nick, string abbreviation, string colours)
	{
		Team t = new Team { id = id, owner = owner, name = name, nick = nick, abbreviation = abbreviation, colours = colours };
		foreach (int model in new[] { 101, 102, 103, 104, 105, 106, 107, 108 })
			t.players.Add(player(model, t.players.Count + 4));
		teams.Add(t);
		if (owner != null)
			owner.teams.Add(t);
		return t;
	}

	/// <summary>
	/// A player of catalogue model _model at its initial level and abilities.
	/// </summary>
	public static Player player(int model, int number)
	{
		XElement j = tienda.Elements("jugador").First(e => (int)e.Attribute("id") == model);
		return new Player { id = ++lastId, model = model, level = (int)j.Attribute("nivel_inicial"), number = number,
			values = ((string)j.Attribute("valores")).Split(',').Select(int.Parse).ToArray() };
	}

	public static Account accountBySession(Dictionary<string, string> f)
	{
		string s;
		return f.TryGetValue("idsesion", out s) ? accounts.Find(a => a.session == s) : null;
	}

	public static Team teamById(string id)
	{
		return teams.Find(t => t.id.ToString() == id);
	}
}

partial class Account
{
	public uint id;
	public string user, password, nick;
	public string eula = "20000101";	// yyyyMMdd of the licence last accepted
	public int reputation = 100;
	public int bitoones = 50;
	public string session;
	public List<Team> teams = new List<Team>();
}

partial class Team
{
	public uint id;
	public Account owner;	// null for a CPU team
	public string name, nick, abbreviation;
	public int level = 1, exp, points = 1000, talents = 3, fouls, ranking, pwp, played, won;
	public int tshirt = 1, shorts = 1;
	public string colours;	// RRGGBB x6: first kit, second kit
	public List<Player> players = new List<Player>();	// line-up order: 5 starters, then the bench

	/// <summary>
	/// The reply of datos_equipo_alineacion.jsp (teamDescriptor.parseDescriptor). Bitoons are the owner's.
	/// </summary>
	public string reply()
	{
		return "id=" + id + ";nombre=" + name + ";nick=" + nick + ";abreviatura=" + abbreviation + ";nivel=" + level + ";exp=" + exp
			+ ";bitoones=" + (owner == null ? 0 : owner.bitoones) + ";puntos=" + points + ";talentos=" + talents + ";faltas=" + fouls
			+ ";ranking=" + ranking + ";pwp=" + pwp + ";jugados=" + played + ";ganados=" + won + ";camiseta=" + tshirt + ";pantalon=" + shorts
			+ ";colores=" + colours + ";jugadores=" + string.Concat(players.Select(p => p + "\x01")) + (players.Count == 0 ? "\x01" : "");
	}
}

class Player
{
	public int id, model, level = 1, exp, number;
	public int[] values = new int[15];	// abilities without clothes
	public Item[] slots = Enumerable.Range(0, 7).Select(i => new Item()).ToArray();
	public List<Match.Line> results = new List<Match.Line>();	// what it did in each match it played

	public override string ToString()
	{
		return id + "," + model + "," + level + "," + exp + "," + number + "," + string.Join(",", values) + "," + string.Join(",", slots.Select(s => s.ToString()));
	}
}

/// <summary>
/// A cloth or card owned: id 0 an empty slot, uid 0 a stack of count, end yyyyMMddHHmmss or "0" for none.
/// </summary>
class Item
{
	public int id, uid, count;
	public string end = "0";

	public override string ToString()
	{
		return id + ":" + uid + ":" + count + ":" + end;
	}
}
