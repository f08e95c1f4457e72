// Part of the stand-in for the game's servers.
// The lobby (127.0.0.1:8901): the connected users and their chat, challenges, play now, the league
// fixtures and the hand-over to the match server. A user who drops is noticed at the next message
// that any client sends (each one pings every 5 s).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]	// the tests run the server stand-in in-process

static class Lobby
{
	const ushort Error = 901, NewUser = 902, NewUserRes = 903, ChallengeMatch = 906, AcceptMatch = 907, RejectMatch = 908,
		NewMatch = 909, SetPreferences = 910, CancelPreferences = 911, Invite = 912, ChallengeInvite = 914, ExitPlay = 915,
		LigueRivalID = 918, LigueRivalList = 919, CheckTournament = 921,
		ListaConectados = 925, ChatPrivado = 926, ChatCanal = 927, ChatAccion = 928, Ping = 929;
	const int usuarioInactivo = 1, usuarioYaConectado = 2;	// LOBBY_ERROR
	const string matchIP = "127.0.0.1";
	const ushort matchPort = 8902;

	class User
	{
		public Client client;
		public Account account;
		public Team team;
		public byte state = 1;
		public User rival;	// the other side of a pending challenge
		public ushort tipo, tiempo;
		public bool waiting;	// asked to play now
	}

	static List<User> users = new List<User>();

	public static void receive(Client c, ushort id, bool cpu, BinaryReader r)
	{
		lock (Data.all)
		{
			foreach (User gone in users.Where(u => u.client.closed).ToList())
				leave(gone);
			User me = users.Find(u => u.client == c);
			switch (id)
			{
				case Ping:
					c.send(Ping, r.ReadSingle(), users.Count);
					break;
				case NewUser:
					uint team = r.ReadUInt32();
					string session = r.ReadString();
					Account a = Data.accounts.Find(x => x.session == session);
					Team t = a == null ? null : a.teams.Find(x => x.id == team);
					if (me != null)
						break;
					if (t == null)
						c.send(Error, NewUser, usuarioInactivo, "");
					else if (users.Exists(u => u.account == a))
						c.send(Error, NewUser, usuarioYaConectado, "");
					else
						join(new User { client = c, account = a, team = t });
					break;
				case CheckTournament:
					if (me != null)
						c.send(CheckTournament, fixtures(me.team));
					break;
				case ChatCanal:
					r.ReadUInt32();
					string line = r.ReadString();
					if (me != null)
						foreach (User u in users)
							u.client.send(ChatCanal, me.account.id, line);
					break;
				case ChatPrivado:
					uint canal = r.ReadUInt32(), to = r.ReadUInt32();
					string text = r.ReadString();
					User dest = users.Find(u => u.account.id == to);
					if (me != null && dest != null)
						dest.client.send(ChatPrivado, canal, me.account.id, text);
					break;
				case ChatAccion:
					r.ReadUInt32();
					if (me == null)
						break;
					me.state = r.ReadByte();
					foreach (User u in users.Where(u => u != me))
						u.client.send(ChatAccion, me.account.id, me.state);
					break;
				case Invite:
					uint guest = r.ReadUInt32();
					ushort tipo = r.ReadUInt16(), tiempo = r.ReadUInt16();
					User other = users.Find(u => u.account.id == guest);
					if (me == null || other == null || other == me || me.rival != null)
						break;
					if (other.rival != null)
					{
						c.send(Error, Invite, usuarioInactivo, "");
						break;
					}
					me.rival = other;
					other.rival = me;
					me.tipo = other.tipo = tipo;
					me.tiempo = other.tiempo = tiempo;
					challenge(other, ChallengeInvite, me, 0);
					challenge(me, ChallengeMatch, other, 1);
					break;
				case AcceptMatch:
					if (me != null && me.rival != null)
						startMatch(me, me.rival);
					break;
				case RejectMatch:
					if (me != null && me.rival != null)
					{
						me.rival.client.send(RejectMatch);
						c.send(RejectMatch);
						me.rival.rival = null;
						me.rival = null;
					}
					break;
				case SetPreferences:
					if (me == null)
						break;
					User waiting = users.Find(u => u.waiting && u != me && u.rival == null);
					if (waiting != null)
						startMatch(waiting, me);
					else
						me.waiting = true;
					break;
				case CancelPreferences:
					if (me != null)
						me.waiting = false;
					break;
			}
		}
	}

	static void join(User me)
	{
		users.Add(me);
		me.client.send(NewUserRes, me.account.id);
		List<object> list = new List<object> { (ushort)users.Count };
		foreach (User u in users)
			list.AddRange(record(u));
		me.client.send(ListaConectados, list.ToArray());
		me.client.send(LigueRivalList, fixtures(me.team));
		foreach (User u in users.Where(u => u != me))
		{
			u.client.send(ChatAccion, new object[] { me.account.id, me.state }.Concat(record(me)).ToArray());
			u.client.send(LigueRivalID, (int)me.team.id);
		}
	}

	static void leave(User gone)
	{
		users.Remove(gone);
		if (gone.rival != null)
			gone.rival.rival = null;
		foreach (User u in users)
			u.client.send(ChatAccion, gone.account.id, (byte)0);
	}

	/// <summary>
	/// One user as CMSGChatListaConectados reads it: ids, nick, level, the 3 letters of the team,
	/// state, type, reputation, weekly tourney, division, ranking, pwp, won, lost, team name and nick.
	/// </summary>
	static object[] record(User u)
	{
		Team t = u.team;
		byte[] abbr = Encoding.ASCII.GetBytes((t.abbreviation + "   ").Substring(0, 3));
		return new object[] { u.account.id, t.id, u.account.nick, (short)t.level, abbr[0], abbr[1], abbr[2], u.state, (ushort)0,
			(ushort)u.account.reputation, (ushort)0, (ushort)0, (uint)t.ranking, (ushort)t.pwp, (uint)t.won, (uint)(t.played - t.won), t.name, t.nick };
	}

	static void challenge(User to, ushort id, User from, ushort retador)
	{
		to.client.send(id, from.account.id, from.team.id, (ushort)from.team.level, from.team.pwp / 100f, from.tipo, from.tiempo, retador,
			from.account.nick, from.team.name);
	}

	/// <summary>
	/// Both go to the match server; the others see them leave the room together.
	/// </summary>
	static void startMatch(User a, User b)
	{
		uint match = (uint)++Data.lastId;
		foreach (User u in new[] { a, b })
		{
			u.client.send(NewMatch, match, matchIP, matchPort);
			users.Remove(u);
			u.rival = null;
			u.waiting = false;
		}
		foreach (User u in users)
			u.client.send(ExitPlay, a.account.id, b.account.id);
	}

	/// <summary>
	/// The league of the stand-in: every team with an owner meets every other one, in the pipe format
	/// of CMSGLobbyLigueRivalList: 1|count|{tourney|home_away|id|name|nick|level|user|logo|round|tourney name}.
	/// </summary>
	static string fixtures(Team team)
	{
		List<Team> rivals = Data.teams.Where(t => t.owner != null && t != team).ToList();
		if (team == null || rivals.Count == 0)
			return "0|0";
		return "1|" + rivals.Count + string.Concat(rivals.Select((t, i) => "|1|" + (team.id < t.id ? 1 : 0) + "|" + t.id + "|" + t.name + "|" + t.nick
			+ "|" + t.level + "|" + t.owner.nick + "|" + t.id + "|" + (i + 1) + "|Liga Local"));
	}
}
