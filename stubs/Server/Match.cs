// Part of the stand-in for the game's servers.
// The match server (127.0.0.1:8902): a match against the CPU, whose arbiter this is. The client plays
// both teams (the CPU's messages come flagged cpu) and asks the arbiter for every outcome; each
// request comes back with the decision filled in. Team 0 (side 0) is the player's, team 1 the CPU's;
// player slots are team*5 + 0..4. The quarter lasts $QUARTER seconds (30 if unset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

partial class Match
{
	const ushort GameNTP = 1008, Ping = 929, ConectarPartida = 1001, Conexion = 1002, UsuarioListo = 1003, EmpiezaPartida = 1004,
		Echo = 1007, Steal = 1205, WaitToRestart = 1210, Statistics = 1216,
		BallOut = 1220, BeginGame = 1221, BlockJump = 1222, CourtBack = 1224, Dribling = 1225, EndPosession = 1226, GetBall = 1228,
		JumpHitBall = 1229, NearShot = 1231, Pass = 1232, PickBall = 1233, Rebound = 1234, ReceivePass = 1235, Score = 1237,
		Shot = 1238, ShotFT = 1239, ShotJump = 1240,
		BeginQuarter = 1301, EndQuarter = 1302, EndGame = 1303, StartTimeOut = 1304, CallTimeOut = 1305, EndTimeOut = 1307;
	const int possessionLength = 15000;
	// distance from a basket beyond which a shot scores three (the three-point line)
	const float threeLine = 6.75f, basketX = 13.05f;

	static Dictionary<uint, Match> matches = new Dictionary<uint, Match>();
	static uint lastId = 500;
	static Random random = new Random();

	/// <summary>
	/// A new match of team _home against the CPU's team _cpu; its id.
	/// </summary>
	public static uint open(uint _home, uint _cpu)
	{
		lock (matches)
		{
			Match m = new Match { teams = new[] { _home, _cpu }, id = ++lastId };
			matches[m.id] = m;
			return m.id;
		}
	}

	static Dictionary<Client, Match> byClient = new Dictionary<Client, Match>();

	public static void receive(Client c, ushort id, bool cpu, BinaryReader r)
	{
		byte[] p = r.ReadBytes((int)(r.BaseStream.Length - r.BaseStream.Position));
		Match m;
		lock (matches)
		{
			if (id == ConectarPartida)
			{
				// an unknown id: a match between two clients (MatchOnline.cs), opened by its first client
				if (!matches.TryGetValue(BitConverter.ToUInt32(p, 0), out m))
					m = online(BitConverter.ToUInt32(p, 0));
			}
			else
				byClient.TryGetValue(c, out m);
			if (m != null && id == ConectarPartida)
				byClient[c] = m;
		}
		switch (id)
		{
			case GameNTP:
				c.send(GameNTP, BitConverter.ToInt32(p, 0), BitConverter.ToSingle(p, 4), Environment.TickCount);
				return;
			case Ping:
				c.send(Ping, BitConverter.ToSingle(p, 0), 0);
				return;
		}
		if (m != null)
			lock (m)
				m.request(c, id, cpu, p);
	}

	uint id;
	uint[] teams;
	Client client;
	int quarterLength;
	int quarter = 1, clock, possession = possessionLength, attacking, timeOutTeam = -1;
	// live: the clocks run; over: the game has ended; betweenQuarters: from a quarter's buzzer to the next one's inbound
	bool live, jumped, over, waitingBreak, betweenQuarters;
	// a shot: 1 the ball held in the shooter's jump (nobody picks it up), 2 in the air (the clocks wait for it)
	int shooting;
	DateTime last;
	// the inbound pass caught: the ball is live then
	DateTime receiveAt = DateTime.MaxValue;
	byte receiver;
	// positions of the ten players on court, from their stamps
	float[] x = new float[10], z = new float[10];
	// descriptor ids in line-up order (the first five on court), and what each player did
	List<int>[] lineups = new List<int>[2];
	int[][] five = new int[2][];
	Dictionary<int, Line> lines = new Dictionary<int, Line>();
	Line[] totals = { new Line(), new Line() };
	int shooter = -1, shotPoints, passer = -1, passReceiver = -1;
	// game time (ms) of the last change of the fives on court
	int changedAt;

	// what a player or a team did in a match; time: ms on court
	public class Line
	{
		public int points, fta, ftm, t2a, t2m, t3a, t3m, rebounds, assists, steals, turnovers, fouls, blocks, time;
		public int rating { get { return points + rebounds + assists + steals + blocks - (fta - ftm) - (t2a - t2m) - (t3a - t3m) - turnovers - fouls; } }
	}

	void request(Client c, ushort id, bool cpu, byte[] p)
	{
		if (over)
			return;
		// between two clients (MatchOnline.cs): its own messages; the second client is team 1, replies go to both
		if (clients != null && online(ref c, id, ref cpu, p))
			return;
		// between quarters no play is answered, until the next quarter's inbound
		if (betweenQuarters && id / 100 == 12 && (waitingBreak || id != WaitToRestart))
			return;
		int team = cpu ? 1 : 0;
		switch (id)
		{
			case ConectarPartida:
				client = c;
				int.TryParse(Environment.GetEnvironmentVariable("QUARTER"), out quarterLength);
				quarterLength = (quarterLength > 0 ? quarterLength : 30) * 1000;
				clock = quarterLength;
				lock (Data.all)
					for (int t = 0; t < 2; t++)
					{
						Team data = Data.teamById(teams[t].ToString());
						lineups[t] = data == null ? new List<int>() : data.players.Select(pl => pl.id).ToList();
					}
				for (int t = 0; t < 2; t++)
					c.send(Conexion, t, t, teams[t]);
				new Thread(run) { IsBackground = true }.Start();
				break;
			case UsuarioListo:
				c.send(EmpiezaPartida, Environment.TickCount);
				c.send(BeginGame, Environment.TickCount);
				break;
			case Echo:
				for (int i = 0; i < 5 && p.Length >= 2 + i * 16 + 8; i++)
				{
					x[team * 5 + i] = BitConverter.ToSingle(p, 2 + i * 16);
					z[team * 5 + i] = BitConverter.ToSingle(p, 6 + i * 16);
				}
				break;
			case JumpHitBall:
				// the first jumper to touch the ball wins the tip-off; the answer brings the quarter length
				if (jumped)
					return;
				jumped = true;
				put(p, 0, quarterLength);
				gain(p[5] / 5);
				begin();
				send(id, p);
				break;
			case Pass:
				// an inbound pass always arrives, and the ball is live once caught; one in ten others goes astray
				p[3] = (byte)(live && random.Next(10) == 0 ? 0 : 1);
				if (!live)
				{
					receiveAt = DateTime.Now.AddSeconds(0.6);
					receiver = p[1];
				}
				if (p[3] == 1)
				{
					passer = p[0];
					passReceiver = p[1];
				}
				else
					turnover(p[0]);
				send(id, p);
				break;
			case Shot:
				shot(p[0], points(p[0]), chance(p[0]) * (1 - 0.5f * Math.Min(1f, p[1] / 20f)));
				p[1] = (byte)shotPoints;
				// no bank shots: BasketBall's board shot passes over the rim
				p[3] = 0;
				send(id, p);
				break;
			case NearShot:
				// lay-ups and hooks near the basket (3: a dunk)
				shot(p[2], 2, p[3] == 3 ? 0.85f : 0.6f);
				p[0] = (byte)shotPoints;
				p[1] = 0;
				send(id, p);
				break;
			case ShotFT:
				shooter = p[0];
				shotPoints = random.Next(4) == 0 ? 0 : 1;
				lineOf(p[0]).fta++;
				totals[p[0] / 5].fta++;
				p[1] = (byte)shotPoints;
				send(id, p);
				break;
			case Score:
				if (shooter < 0)
					return;
				p[0] = (byte)shotPoints;
				p[1] = (byte)(shooter / 5);
				score();
				stop(p[1]);
				send(id, p);
				if (clock <= 0 && !waitingBreak)
					endQuarter();
				break;
			case Rebound:
				// the defence takes two rebounds of three, by the player nearest to the basket
				int side = random.Next(3) == 0 ? attacking : 1 - attacking;
				int reb = side * 5;
				for (int i = side * 5; i < side * 5 + 5; i++)
					if (toBasket(i, attacking) < toBasket(reb, attacking))
						reb = i;
				p[0] = (byte)reb;
				lineOf(reb).rebounds++;
				totals[side].rebounds++;
				gain(side);
				begin();
				send(id, p);
				break;
			case Steal:
				// one steal in six, one foul in twelve
				int n = random.Next(12);
				int thief = p[0], victim = p[28];
				p[26] = n < 2 ? (byte)253 : n == 2 ? (byte)1 : (byte)128;
				if (p[26] == 253)
				{
					put(p, 13, 6 * BitConverter.ToSingle(p, 13));
					put(p, 17, 6 * BitConverter.ToSingle(p, 17));
					put(p, 21, 6 * BitConverter.ToSingle(p, 21));
					lineOf(thief).steals++;
					totals[thief / 5].steals++;
					turnover(victim);
					begin();
				}
				else if (p[26] == 1)
				{
					lineOf(thief).fouls++;
					totals[thief / 5].fouls++;
					p[40] = (byte)lineOf(thief).fouls;
					p[41] = (byte)totals[thief / 5].fouls;
					stop(thief / 5);
				}
				send(id, p);
				break;
			case BlockJump:
				// one block in five: the ball flies off the blocker's hand
				if (random.Next(5) == 0)
				{
					shooting = 0;
					p[1] = 0;
					for (int i = 14; i < 26; i += 4)
						put(p, i, 6 * BitConverter.ToSingle(p, i));
					lineOf(p[0]).blocks++;
					totals[p[0] / 5].blocks++;
				}
				else
					p[1] = 0xff;
				send(id, p);
				break;
			case PickBall:
				if (shooting == 1)
					return;
				gain(p[0] / 5);
				begin();
				send(id, p);
				break;
			case GetBall:
				put(p, 1, possession);
				put(p, 5, clock);
				put(p, 9, (quarter - 1) * quarterLength + quarterLength - clock);
				send(id, p);
				break;
			case BallOut:
				p[13] = (byte)attacking;
				turnover(attacking * 5);
				stop(attacking);
				send(id, p);
				break;
			case CourtBack:
				turnover(p[0] * 5);
				stop(p[0]);
				send(id, p);
				break;
			case WaitToRestart:
				betweenQuarters = false;
				p[5] = (byte)(p[4] / 5);
				attacking = p[5];
				send(id, p);
				break;
			case ShotJump:
				shooting = 1;
				send(id, p);
				break;
			case Dribling:
			case ReceivePass:
				send(id, p);
				break;
			case CallTimeOut:
				timeOutTeam = p[0];
				send(id, p);
				break;
			case EndTimeOut:
				// the five of the player's team (m_reds) or of the CPU's (m_blues), -1 for no change
				int at = 1, count = BitConverter.ToUInt16(p, at);
				if (team == 1)
				{
					at += 2 + count * 4;
					count = BitConverter.ToUInt16(p, at);
				}
				five[team] = Enumerable.Range(0, count).Select(i => BitConverter.ToInt32(p, at + 2 + i * 4)).ToArray();
				if (p[0] == 1 && team == 0)
					endBreak(1);
				break;
			case BeginQuarter:
				if (waitingBreak)
				{
					waitingBreak = false;
					endBreak(0);
					quarter++;
					clock = quarterLength;
					possession = possessionLength;
					c.send(BeginQuarter, (byte)quarter);
				}
				break;
		}
	}

	/// <summary>
	/// Changes of a break: both fives on court go back, and play resumes (1, a time-out) or waits
	/// for the next quarter (0).
	/// </summary>
	void endBreak(byte _timeOut)
	{
		onCourt();
		List<object> f = new List<object> { _timeOut };
		for (int t = 0; t < 2; t++)
		{
			int[] ids = five[t] ?? new[] { -1, -1, -1, -1, -1 };
			change(lineups[t], ids);
			f.Add((ushort)ids.Length);
			f.AddRange(ids.Cast<object>());
			five[t] = null;
		}
		f.Add((ushort)0);
		f.Add((ushort)0);
		client.send(EndTimeOut, f.ToArray());
	}

	// the line-up as the client's BasketTeam.makeChanges leaves it
	static void change(List<int> _lineup, int[] _ids)
	{
		for (int i = 0; i < _ids.Length && i < _lineup.Count; i++)
		{
			int j = _lineup.IndexOf(_ids[i]);
			if (j >= 0 && j != i)
			{
				_lineup[j] = _lineup[i];
				_lineup[i] = _ids[i];
			}
		}
	}

	void send(ushort _id, byte[] _p)
	{
		client.send(_id, _p.Cast<object>().ToArray());
	}

	static void put(byte[] _p, int _at, int _v) { BitConverter.GetBytes(_v).CopyTo(_p, _at); }
	static void put(byte[] _p, int _at, float _v) { BitConverter.GetBytes(_v).CopyTo(_p, _at); }

	// the statistics of the player in a slot
	Line lineOf(int _slot)
	{
		List<int> l = lineups[_slot / 5];
		int key = _slot % 5 < l.Count ? l[_slot % 5] : -1 - _slot;
		if (!lines.ContainsKey(key))
			lines[key] = new Line();
		return lines[key];
	}

	// distance of a player to the basket that team _team attacks (sides change at half time)
	float toBasket(int _slot, int _team)
	{
		int side = (quarter < 3 ? _team : 1 - _team);
		float bx = side == 0 ? basketX : -basketX;
		return (float)Math.Sqrt((x[_slot] - bx) * (x[_slot] - bx) + z[_slot] * z[_slot]);
	}

	int points(int _slot)
	{
		return toBasket(_slot, _slot / 5) > threeLine ? 3 : 2;
	}

	// the chance of a jump shot going in falls with the distance
	float chance(int _slot)
	{
		return Math.Clamp(0.85f - 0.05f * toBasket(_slot, _slot / 5), 0.25f, 0.65f);
	}

	void shot(int _slot, int _points, float _chance)
	{
		shooter = _slot;
		shotPoints = random.NextDouble() < _chance ? _points : 0;
		Console.WriteLine("shot " + _slot + " from " + toBasket(_slot, _slot / 5).ToString("0.0") + ": " + shotPoints);
		Line l = lineOf(_slot), t = totals[_slot / 5];
		if (_points == 3) { l.t3a++; t.t3a++; } else { l.t2a++; t.t2a++; }
		begin();
		shooting = 2;
	}

	void score()
	{
		Line l = lineOf(shooter), t = totals[shooter / 5];
		l.points += shotPoints;
		t.points += shotPoints;
		if (shotPoints == 3) { l.t3m++; t.t3m++; } else if (shotPoints == 2) { l.t2m++; t.t2m++; } else { l.ftm++; t.ftm++; }
		if (passReceiver == shooter && passer >= 0 && passer / 5 == shooter / 5)
		{
			lineOf(passer).assists++;
			t.assists++;
		}
		passer = passReceiver = -1;
		shooter = -1;
	}

	void turnover(int _slot)
	{
		lineOf(_slot).turnovers++;
		totals[_slot / 5].turnovers++;
	}

	// team _team has the ball: a new possession if it had not
	void gain(int _team)
	{
		if (_team != attacking)
		{
			possession = possessionLength;
			passer = passReceiver = -1;
		}
		attacking = _team;
	}

	void begin()
	{
		// a play after the buzzer does not run the clock again
		if (waitingBreak || over)
			return;
		if (!live)
			last = DateTime.Now;
		live = true;
		receiveAt = DateTime.MaxValue;
		shooting = 0;
	}

	// dead ball: team _team loses it
	void stop(int _team)
	{
		live = false;
		receiveAt = DateTime.MaxValue;
		attacking = 1 - _team;
		possession = possessionLength;
		shooting = 0;
	}

	// the clocks, while the ball is live
	void run()
	{
		while (!over && !client.closed)
		{
			Thread.Sleep(50);
			lock (this)
			{
				if (DateTime.Now >= receiveAt)
				{
					client.send(ReceivePass, receiver, (byte)0, (byte)0, (byte)0);
					begin();
				}
				// a time-out called starts at the next dead ball
				if (!live && jumped && !waitingBreak && timeOutTeam >= 0)
				{
					client.send(StartTimeOut, (byte)timeOutTeam);
					timeOutTeam = -1;
				}
				if (!live)
					continue;
				int dt = (int)(DateTime.Now - last).TotalMilliseconds;
				last = last.AddMilliseconds(dt);
				clock -= dt;
				possession -= dt;
				if (shooting == 2)
					continue;
				if (clock <= 0)
					endQuarter();
				else if (possession <= 0)
				{
					client.send(EndPosession, (byte)attacking);
					turnover(attacking * 5);
					stop(attacking);
				}
			}
		}
	}

	/// <summary>
	/// The matches being played (both sides in, not over): teams, points and quarter (0 the first).
	/// </summary>
	public static List<(uint home, uint away, int points1, int points2, int quarter)> playing()
	{
		lock (matches)
			return matches.Values.Where(m => m.client != null && !m.client.closed && !m.over)
				.Select(m => (m.teams[0], m.teams[1], m.totals[0].points, m.totals[1].points, m.quarter - 1)).ToList();
	}

	// the time on court of the fives since their last change, and the match's of the teams
	void onCourt()
	{
		int now = quarter * quarterLength - clock;
		for (int s = 0; s < 10; s++)
			lineOf(s).time += now - changedAt;
		changedAt = totals[0].time = totals[1].time = now;
	}

	// the winner: the one with more points, or the one who stays when the other client has left
	bool won(int _team)
	{
		return left >= 0 ? _team != left : totals[_team].points > totals[1 - _team].points;
	}

	// what the match leaves to its teams: played, won (won()), and its lines
	void record()
	{
		onCourt();
		lock (Data.all)
			for (int t = 0; t < 2; t++)
			{
				Team data = Data.teamById(teams[t].ToString());
				if (data == null)
					continue;
				data.played++;
				if (won(t))
					data.won++;
				data.results.Add(totals[t]);
				foreach (Player p in data.players.Where(p => lines.ContainsKey(p.id)))
					p.results.Add(lines[p.id]);
			}
	}

	void endQuarter()
	{
		live = false;
		clock = 0;
		receiveAt = DateTime.MaxValue;
		List<object> f = new List<object>();
		for (int t = 0; t < 2; t++)
		{
			Line s = totals[t];
			int best = lineups[t].Count > 0 ? lineups[t][0] : 0;
			foreach (int pid in lineups[t])
				if (lines.ContainsKey(pid) && (!lines.ContainsKey(best) || lines[pid].rating > lines[best].rating))
					best = pid;
			Line b = lines.ContainsKey(best) ? lines[best] : new Line();
			f.AddRange(new object[] { (byte)s.points, (byte)s.fta, (byte)s.ftm, (byte)(s.t2a), (byte)s.t2m, (byte)s.t3a, (byte)s.t3m,
				(byte)s.rebounds, (byte)s.assists, (byte)s.steals, (byte)s.turnovers, (byte)s.fouls, (byte)s.blocks, s.rating,
				best, (byte)b.points, (byte)b.rebounds, (byte)b.assists, b.rating });
		}
		client.send(Statistics, f.ToArray());
		if (quarter < 4 && left < 0)
		{
			waitingBreak = betweenQuarters = true;
			// the quarters after the tip-off start with the ball of each team in turn
			attacking = quarter % 2;
			client.send(EndQuarter, (byte)0, (byte)attacking);
		}
		else
		{
			over = true;
			record();
			// each client's end of game brings its team's chest (Rewards.cs); none against the CPU
			if (clients == null)
				client.send(EndGame, (byte)0, "");
			else
				for (int t = 0; t < 2; t++)
					// when a client has left (MatchOnline.cs), the one who stays wins and is told why the game ended
					if (t != left)
						clients[t].send(EndGame, (byte)(left < 0 ? 0 : 1), Rewards.chest(teams[t], won(t)));
		}
	}
}
