// Part of the stand-in for the game's servers.
// A match between two clients on the match server: the lobby hands both users the same match id and
// each joins it with CMSGConectarPartida. The first to join plays team 0, the second team 1, and the
// arbiter is the one of the match against the CPU (Match.cs), the second client's requests taken as
// the CPU team's there; what it answers goes to both. Stamps (CMSGEcho), state changes and the match
// chat go to the other client only. The match starts, and each quarter after a break, when both are
// ready; a client that leaves is announced to the other (CMSGDesconexion), whose game then ends.
using System;
using System.Linq;
using System.Threading;

partial class Match
{
	const ushort ChangeState = 1223, GameChat = 1020, Desconexion = 1012;

	// the clients by team (null against the CPU), and both of them as one
	Client[] clients;
	Both both;
	int ready, toBegin;
	// the team whose client left the match, -1 while both are in it
	int left = -1;

	class Both : Client
	{
		public Client[] of;

		public override void send(ushort _id, params object[] _fields)
		{
			foreach (Client c in of)
				c.send(_id, _fields);
		}
	}

	/// <summary>
	/// A match between two clients, under the id the lobby gave them.
	/// </summary>
	static Match online(uint _id)
	{
		Match m = new Match { id = _id, teams = new uint[2], clients = new Client[2] };
		m.both = new Both { of = m.clients };
		matches[_id] = m;
		return m;
	}

	/// <summary>
	/// A message of a client of a match between two: true if it is dealt with here, else the
	/// arbiter takes it as from team _cpu (1 the second client) and answers _c (both).
	/// </summary>
	bool online(ref Client _c, ushort _id, ref bool _cpu, byte[] _p)
	{
		int t = Array.IndexOf(clients, _c);
		if (_id == ConectarPartida)
		{
			if (t >= 0 || clients[1] != null)
				return true;
			t = clients[0] == null ? 0 : 1;
			clients[t] = _c;
			teams[t] = BitConverter.ToUInt32(_p, 4);
			if (t == 0)
				return true;
			new Thread(watch) { IsBackground = true }.Start();
		}
		else if (t < 0)
			return true;
		_cpu = t == 1;
		switch (_id)
		{
			case UsuarioListo:
				if (++ready < 2)
					return true;
				break;
			case BeginQuarter:
				if (++toBegin < 2)
					return true;
				toBegin = 0;
				break;
			case Echo:
				clients[1 - t].send(Echo, _p.Cast<object>().ToArray());
				break;
			case ChangeState:
			case GameChat:
				clients[1 - t].send(_id, _p.Cast<object>().ToArray());
				return true;
		}
		_c = both;
		return false;
	}

	// the first client to leave: the other one is told, and the game ends for him
	void watch()
	{
		while (!clients[0].closed && !clients[1].closed)
			Thread.Sleep(100);
		lock (this)
		{
			both.closed = true;
			int gone = clients[0].closed ? 0 : 1;
			if (!over)
			{
				clients[1 - gone].send(Desconexion, gone);
				left = gone;
				endQuarter();
			}
		}
	}
}
