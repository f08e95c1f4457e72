using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A player on court, on his model. His state machine gives the orders; every frame he walks to his
/// target (moveMode) or slides to the adjust point of an action, turns to where he looks and keeps
/// apart from the other players, telling his state when he bumps into one.
/// </summary>
public class BasketPlayer : MonoBehaviour
{
	public enum PlayerRole { PointGuard, ShootingGuard, SmallForward, PowerForward, Center }

	private const float m_walkSpeed = 4f;
	private const float m_runSpeed = 6f;
	private const float m_turnSpeed = 720f;
	private const float m_radius = 0.4f;

	private StateMachine<BasketPlayer> m_stateMachine;
	public StateMachine<BasketPlayer> stateMachine
	{
		get { return m_stateMachine; }
	}

	private BasketTeam m_team;
	public BasketTeam team
	{
		get { return m_team; }
		set { m_team = value; }
	}

	private byte m_id;
	public byte id
	{
		get { return m_id; }
		set { m_id = value; }
	}

	private teamDescriptor.playerDescriptor m_descriptor;
	public teamDescriptor.playerDescriptor descriptor
	{
		get { return m_descriptor; }
		set { m_descriptor = value; }
	}

	// body type, from the model's prefix
	public int type;
	// a ball of his own before the game starts
	public object previewBall;

	private int m_demarcacion = 1;
	public int demarcacion
	{
		get { return m_demarcacion; }
		set { m_demarcacion = value; }
	}

	public PlayerRole role
	{
		get { return (PlayerRole)Mathf.Clamp(m_demarcacion - 1, 0, 4); }
	}

	private BasketPlayer m_cover;
	public BasketPlayer cover
	{
		get { return m_cover; }
		set { m_cover = value; }
	}

	private int m_currentRegion;
	public int currentRegion
	{
		get { return m_currentRegion; }
		set { m_currentRegion = value; }
	}

	private Vector3 m_destino;
	public Vector3 destino
	{
		get { return m_destino; }
		set { m_destino = value; }
	}

	private float m_fatigeVel = 1f;
	public float fatigeVel
	{
		get { return m_fatigeVel; }
		set { m_fatigeVel = value; }
	}

	public int faltas
	{
		get { return m_descriptor.faltas; }
		set { m_descriptor.faltas = value; }
	}

	public bool net
	{
		get { return m_team != null && m_team.net; }
	}

	public bool cpu
	{
		get { return m_team != null && m_team.cpu; }
	}

	public bool cpuSend
	{
		get { return m_team != null && m_team.cpuSend; }
	}

	public bool onControl
	{
		get { return m_team != null && m_team.onControl == this; }
	}

	public bool haveBall
	{
		get { return BasketCourt.ball != null && BasketCourt.ball.owner == this; }
	}

	/// <summary>
	/// Where the ball leaves his hands in a shot.
	/// </summary>
	public Vector3 ballPosition
	{
		get { return transform.position + heading * 0.3f + new Vector3(0, 2.3f, 0); }
	}

	// ---------------------------------------------------------------- movement
	private Animation m_animation;
	private string m_clip;
	private bool m_moveMode = true;
	private Vector3 m_target;
	private Vector3 m_targetDir = Vector3.forward;
	private bool m_lookForced;
	private bool m_adjusting;
	private Vector3 m_adjustTarget;
	private bool m_allowCollisions = true;
	private List<BasketPlayer> m_contacts;

	public bool moveMode
	{
		get { return m_moveMode; }
		set { m_moveMode = value; m_adjusting = false; }
	}

	public Vector3 target
	{
		get { return m_target; }
		set { m_target = value; m_target.y = 0; m_lookForced = false; }
	}

	public bool atTarget
	{
		get
		{
			Vector3 d = m_target - transform.position;
			d.y = 0;
			return d.sqrMagnitude < 0.09f;
		}
	}

	public bool allowCollisions
	{
		get { return m_allowCollisions; }
		set { m_allowCollisions = value; if (!value) m_contacts.Clear(); }
	}

	public Vector3 position
	{
		get { return transform.position; }
		set { Vector3 p = value; p.y = 0; transform.position = p; }
	}

	public Vector3 heading
	{
		get { Vector3 f = transform.forward; f.y = 0; return f.normalized; }
	}

	public Vector3 targetDir
	{
		get { return m_targetDir; }
	}

	/// <summary>
	/// On the half of his own basket.
	/// </summary>
	public bool mySide
	{
		get { return transform.position.x * m_team.direction < 0; }
	}

	void Awake()
	{
		// a copy of a player's model is no player of the match
		m_team = null;
		m_cover = null;
		m_contacts = new List<BasketPlayer>();
		m_stateMachine = new StateMachine<BasketPlayer>(this);
		m_animation = GetComponent<Animation>();
		if (m_animation == null) m_animation = gameObject.AddComponent<Animation>();
		if (rigidbody == null) gameObject.AddComponent<Rigidbody>();
		target = transform.position;
	}

	void Update()
	{
		if (m_team == null) return;
		m_stateMachine.Update();
		move(Time.deltaTime);
	}

	// animation events of the clips ("hide", "xpecial"...)
	void animationEvent(string _event)
	{
		m_stateMachine.Event(_event);
	}

	/// <summary>
	/// Plays a clip, from its start only if it is not the one already playing (or _restart).
	/// </summary>
	public AnimationState Play(string _clip, bool _restart = false)
	{
		AnimationState s = m_animation[_clip];
		if (_restart || _clip != m_clip || !s.enabled)
		{
			m_animation.CrossFade(_clip);
			m_clip = _clip;
		}
		return s;
	}

	public void stop()
	{
		target = transform.position;
		m_adjusting = false;
	}

	/// <summary>
	/// Turns to a point, at once or at his turning speed. Unless _force, walking turns him to where he
	/// walks.
	/// </summary>
	public void lookAt(Vector3 _pos, bool _immediate = false, bool _force = false)
	{
		Vector3 d = _pos - transform.position;
		d.y = 0;
		if (d.sqrMagnitude < 0.0001f) return;
		m_targetDir = d.normalized;
		m_lookForced = _force;
		if (_immediate) transform.rotation = Quaternion.LookRotation(m_targetDir);
	}

	public void forceDirection(Vector3 _dir)
	{
		_dir.y = 0;
		if (_dir.sqrMagnitude < 0.0001f) return;
		m_targetDir = _dir.normalized;
		m_lookForced = true;
		transform.rotation = Quaternion.LookRotation(m_targetDir);
	}

	/// <summary>
	/// While an action plays (moveMode off) he slides toward this point until he is half a unit away.
	/// </summary>
	public void setAdjustTarget(Vector3 _pos)
	{
		m_adjustTarget = _pos;
		m_adjusting = true;
	}

	/// <summary>
	/// Angle in degrees between where he faces and a point.
	/// </summary>
	public float getUAngle(Vector3 _pos)
	{
		Vector3 d = _pos - transform.position;
		d.y = 0;
		return Vector3.Angle(heading, d);
	}

	private void move(float _dt)
	{
		Vector3 pos = transform.position;
		if (m_moveMode)
		{
			Vector3 d = m_target - pos;
			d.y = 0;
			float dist = d.magnitude;
			if (dist > 0.01f)
			{
				float speed = (m_clip == "Correr" ? m_runSpeed : m_walkSpeed) * m_fatigeVel;
				pos += d * (Mathf.Min(dist, speed * _dt) / dist);
				if (!m_lookForced) m_targetDir = d / dist;
			}
		}
		else if (m_adjusting)
		{
			Vector3 d = m_adjustTarget - pos;
			d.y = 0;
			float dist = d.magnitude;
			if (dist > 0.5f) pos += d * (Mathf.Min(dist - 0.5f, 2f * _dt) / dist);
			else m_adjusting = false;
		}
		if (m_allowCollisions && MatchManager.instance != null) pos = collide(pos);
		pos.y = 0;
		transform.position = pos;
		transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(m_targetDir), m_turnSpeed * _dt);
	}

	// pushes him out of the players he overlaps, the heavier one moving less
	private Vector3 collide(Vector3 _pos)
	{
		foreach (BasketPlayer other in MatchManager.instance.players)
		{
			if (other == null || other == this || !other.m_allowCollisions || !other.gameObject.active) continue;
			Vector3 d = _pos - other.transform.position;
			d.y = 0;
			float dist = d.magnitude;
			if (dist < m_radius * 2)
			{
				if (dist > 0.001f) _pos += d * ((m_radius * 2 - dist) / dist * other.rigidbody.mass / (rigidbody.mass + other.rigidbody.mass));
				if (!m_contacts.Contains(other))
				{
					m_contacts.Add(other);
					m_stateMachine.OnCollisionEnter(other);
				}
			}
			else m_contacts.Remove(other);
		}
		return _pos;
	}

	// ---------------------------------------------------------------- CPU queries
	private const float m_markDistance = 2.5f;

	public int ammountOfDefenders()
	{
		int n = 0;
		foreach (BasketPlayer p in m_team.opponent.players)
		{
			if ((p.position - position).sqrMagnitude < m_markDistance * m_markDistance) n++;
		}
		return n;
	}

	public int ammountOfDefendersInMyRegion()
	{
		int region = BasketCourt.court.getRegionID(position);
		int n = 0;
		foreach (BasketPlayer p in m_team.opponent.players)
		{
			if (BasketCourt.court.getRegionID(p.position) == region && p.position.x * position.x >= 0) n++;
		}
		return n;
	}

	public bool iAmAlone()
	{
		return ammountOfDefenders() == 0;
	}

	/// <summary>
	/// His marker (or the nearest rival) is more than two units away and farther from the basket
	/// he attacks.
	/// </summary>
	public bool SlippedAway()
	{
		BasketPlayer marker = null;
		foreach (BasketPlayer p in m_team.opponent.players)
		{
			if (p.cover == this) marker = p;
		}
		if (marker == null)
		{
			foreach (BasketPlayer p in m_team.opponent.players)
			{
				if (marker == null || (p.position - position).sqrMagnitude < (marker.position - position).sqrMagnitude) marker = p;
			}
		}
		if (marker == null) return true;
		Basket basket = m_team.attackBasket;
		return (marker.position - position).sqrMagnitude > 4f && basket.getSQDistance(marker.position) > basket.getSQDistance(position);
	}

	// abilities: 1 two-point shot, 8 defence, 10 block, 11 aggressiveness; fatigue (0..10) lowers
	// defence and block
	private float m_twoPointsAmmount, m_agressiveAmmount, m_defenseAmmount, m_blockAmmount;
	public float twoPointsAmmount { get { return m_twoPointsAmmount; } }
	public float agressiveAmmount { get { return m_agressiveAmmount; } }
	public float defenseAmmount { get { return m_defenseAmmount; } }
	public float blockAmmount { get { return m_blockAmmount; } }

	public void loadData()
	{
		m_twoPointsAmmount = m_descriptor.values[1];
		m_agressiveAmmount = m_descriptor.values[11];
	}

	public void loadBlockDefenseAndStaminaData()
	{
		float stamina = 1f - Mathf.Clamp01(m_descriptor.fatige / 10f);
		m_defenseAmmount = m_descriptor.values[8] * stamina;
		m_blockAmmount = m_descriptor.values[10] * stamina;
	}
}
