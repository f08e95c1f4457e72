using UnityEngine;
using System;
using System.IO;

/// <summary>
/// One of the two teams of the match: "me" is this client's, "you" the rival (remote online, CPU
/// in PvE). Its five players on court take the player slots id*5 .. id*5+4 of the match.
/// </summary>
public class BasketTeam
{
	private static BasketTeam m_me = null;
	private static BasketTeam m_you = null;
	public static BasketTeam me
	{
		get { return m_me; }
	}
	public static BasketTeam you
	{
		get { return m_you; }
	}

	// when the rival's last stamp arrived
	public static float m_lastNetTime = 0;

	public static void clear()
	{
		m_me = null;
		m_you = null;
	}

	/// <summary>
	/// A team has joined the match; the one of this client's team id is me.
	/// </summary>
	public static void addTeam(int _id, uint _teamID, byte _side)
	{
		BasketTeam team = new BasketTeam(_id, _teamID, _side);
		if (m_me == null && _teamID == Stats.teamID)
			m_me = team;
		else
			m_you = team;
		if (m_me != null && m_you != null)
		{
			m_me.m_opponent = m_you;
			m_you.m_opponent = m_me;
		}
	}

	public static void UpdateAll()
	{
		if (m_me != null) m_me.m_stateMachine.Update();
		if (m_you != null) m_you.m_stateMachine.Update();
	}

	private int m_id;
	private uint m_teamID;
	private byte m_side;
	private int m_score = 0;
	private teamDescriptor m_descriptor;
	private BasketPlayer[] m_players = new BasketPlayer[5];
	private BasketTeam m_opponent;
	private BasketPlayer m_onControl;
	private BasketPlayer m_targetPlayer;
	private bool m_running = false;
	private StateMachine<BasketTeam> m_stateMachine;
	public Texture2D logo;

	public BasketTeam(int _id, uint _teamID, byte _side)
	{
		m_id = _id;
		m_teamID = _teamID;
		m_side = _side;
		m_stateMachine = new StateMachine<BasketTeam>(this);
	}

	public int id
	{
		get { return m_id; }
	}

	public uint teamID
	{
		get { return m_teamID; }
	}

	/// <summary>
	/// Half of its own basket: 0 negative x, 1 positive x.
	/// </summary>
	public byte side
	{
		get { return m_side; }
	}

	/// <summary>
	/// +1 if it attacks toward positive x, -1 otherwise.
	/// </summary>
	public int direction
	{
		get { return m_side == 0 ? 1 : -1; }
	}

	public Basket homeBasket
	{
		get { return BasketCourt.court.getBasket(m_side); }
	}

	public Basket attackBasket
	{
		get { return BasketCourt.court.getBasket(1 - m_side); }
	}

	public teamDescriptor descriptor
	{
		get { return m_descriptor; }
		set { m_descriptor = value; }
	}

	public BasketPlayer[] players
	{
		get { return m_players; }
	}

	public int score
	{
		get { return m_score; }
	}

	public BasketTeam opponent
	{
		get { return m_opponent; }
	}

	public BasketPlayer onControl
	{
		get { return m_onControl; }
		set { m_onControl = value; }
	}

	public BasketPlayer targetPlayer
	{
		get { return m_targetPlayer; }
		set { m_targetPlayer = value; }
	}

	public bool running
	{
		get { return m_running; }
		set { m_running = value; }
	}

	public StateMachine<BasketTeam> stateMachine
	{
		get { return m_stateMachine; }
	}

	// played from the other client
	public bool net
	{
		get { return this == m_you && Stats.gameMode == Mode.online; }
	}

	// played by this client's CPU
	public bool cpu
	{
		get { return this == m_you && Stats.gameMode == Mode.pve; }
	}

	// its messages go flagged as the CPU's
	public bool cpuSend
	{
		get { return cpu; }
	}

	public void addScore(int _points)
	{
		m_score += _points;
	}

	public BasketPlayer getPlayerByIdUNICO(int _id)
	{
		foreach (BasketPlayer p in m_players)
		{
			if (p != null && p.descriptor.id == _id) return p;
		}
		return null;
	}

	public void switchSide()
	{
		m_side = (byte)(1 - m_side);
	}

	public void setCovers()
	{
		for (int i = 0; i < m_players.Length; i++)
		{
			if (m_players[i] != null) m_players[i].cover = m_opponent.m_players[i];
		}
	}

	/// <summary>
	/// Puts the descriptors of the players on court first, in their slot order.
	/// </summary>
	public void savePlayers()
	{
		teamDescriptor.playerDescriptor[] list = m_descriptor.players;
		for (int i = 0; i < m_players.Length; i++)
		{
			if (m_players[i] == null) continue;
			int j = Array.IndexOf(list, m_players[i].descriptor);
			if (j >= 0 && j != i) swap(list, i, j);
		}
	}

	/// <summary>
	/// New five on court, by descriptor id in slot order (-1 keeps the slot's player). A player who
	/// comes in takes the place of the one he replaces, who leaves the court.
	/// </summary>
	public void makeChanges(int[] _ids, bool _local = false)
	{
		teamDescriptor.playerDescriptor[] list = m_descriptor.players;
		for (int i = 0; i < _ids.Length && i < list.Length; i++)
		{
			for (int j = 0; j < list.Length; j++)
			{
				if (list[j].id == _ids[i] && j != i)
				{
					swap(list, i, j);
					break;
				}
			}
		}

		BasketPlayer[] before = (BasketPlayer[])m_players.Clone();
		for (int i = 0; i < m_players.Length && i < list.Length; i++)
		{
			BasketPlayer p = list[i].gameObject.GetComponent<BasketPlayer>();
			p.team = this;
			p.id = (byte)(m_id * 5 + i);
			p.demarcacion = i + 1;
			m_players[i] = p;
			MatchManager.instance.players[p.id] = p;
			if (before[i] != null && Array.IndexOf(before, p) < 0)
			{
				p.position = before[i].position;
				p.stop();
			}
			TeamRenderer.setPlayerLayer(p.gameObject, 0);
		}
		foreach (BasketPlayer p in before)
		{
			if (p == null || Array.IndexOf(m_players, p) >= 0) continue;
			if (m_onControl == p) m_onControl = null;
			if (m_targetPlayer == p) m_targetPlayer = null;
			if (BasketCourt.ball.owner == p) BasketCourt.ball.owner = null;
			TeamRenderer.setPlayerLayer(p.gameObject, 31);
		}
	}

	private static void swap(teamDescriptor.playerDescriptor[] _list, int _a, int _b)
	{
		teamDescriptor.playerDescriptor aux = _list[_a];
		_list[_a] = _list[_b];
		_list[_b] = aux;
	}

	/// <summary>
	/// Position and target of each player on court, sent to the rival every quarter second.
	/// </summary>
	public byte[] serializeNetworkStamp()
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		foreach (BasketPlayer p in m_players)
		{
			w.Write(p.position.x);
			w.Write(p.position.z);
			w.Write(p.target.x);
			w.Write(p.target.z);
		}
		return ms.ToArray();
	}

	/// <summary>
	/// The rival's stamp: its players walk to their targets, and one more than a unit away from where
	/// he is is pulled 60% of the way there.
	/// </summary>
	public void deserializeNetworkStamp(byte[] _data)
	{
		m_lastNetTime = Time.realtimeSinceStartup;
		BinaryReader r = new BinaryReader(new MemoryStream(_data));
		foreach (BasketPlayer p in m_players)
		{
			Vector3 pos = new Vector3(r.ReadSingle(), 0, r.ReadSingle());
			p.target = new Vector3(r.ReadSingle(), 0, r.ReadSingle());
			if ((p.position - pos).sqrMagnitude > 1f) p.position = p.position * 0.4f + pos * 0.6f;
		}
	}
}
