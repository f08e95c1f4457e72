using UnityEngine;

/// <summary>
/// The match ball. Held (BallGrab) it follows its owner's hand; otherwise it flies under gravity and
/// bounces on the floor. Shots, passes, rebounds and hits launch it on a parabola to their point.
/// </summary>
public class BasketBall : MonoBehaviour
{
	public const float m_radius = 0.12f;

	private StateMachine<BasketBall> m_stateMachine;
	public StateMachine<BasketBall> stateMachine
	{
		get { return m_stateMachine; }
	}

	private GameObject m_blob;
	public GameObject Blob
	{
		get { return m_blob; }
	}

	private BasketPlayer m_owner;
	/// <summary>
	/// Giving the ball to a player makes it held; taking it away leaves the state to the caller.
	/// </summary>
	public BasketPlayer owner
	{
		get { return m_owner; }
		set
		{
			m_owner = value;
			if (value != null)
			{
				m_shooter = value;
				m_stateMachine.changeState(BallGrab.instance);
			}
		}
	}

	// last player who had the ball, and the basket of the shot in the air
	private BasketPlayer m_shooter;
	private Basket m_basket;
	private bool m_lostSent;

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Vector3 position2D
	{
		get { Vector3 p = transform.position; p.y = 0; return p; }
	}

	/// <summary>
	/// The ball lies out of the court lines.
	/// </summary>
	public bool isOut
	{
		get
		{
			Vector3 p = transform.position;
			return m_owner == null && p.y < 0.5f && (Mathf.Abs(p.x) > BasketCourt.m_halfLength || Mathf.Abs(p.z) > BasketCourt.m_halfWidth);
		}
	}

	void Awake()
	{
		m_stateMachine = new StateMachine<BasketBall>(this);
		m_blob = new GameObject("blob");
		m_stateMachine.changeState(BallFree.instance);
	}

	void OnDestroy()
	{
		if (m_blob) Destroy(m_blob);
	}

	void Update()
	{
		m_stateMachine.Update();

		float dt = Time.deltaTime;
		Rigidbody rb = rigidbody;
		if (m_stateMachine.current == BallGrab.instance)
		{
			rb.velocity = Vector3.zero;
			if (m_owner != null) transform.position = m_owner.transform.TransformPoint(0.3f, 1f, 0.35f);
		}
		else
		{
			Vector3 g = rb.useGravity ? Physics.gravity : Vector3.zero;
			Vector3 p = transform.position + rb.velocity * dt + g * (0.5f * dt * dt);
			Vector3 v = rb.velocity + g * dt;
			if (p.y < m_radius && v.y < 0)
			{
				p.y = m_radius;
				v.y = -v.y * 0.6f;
				v.x *= 0.8f;
				v.z *= 0.8f;
				if (v.y < 0.5f) v.y = 0;
			}
			if (p.y <= m_radius && v.y == 0)
			{
				// rolling
				v = v * Mathf.Max(0, 1 - dt);
			}
			transform.position = p;
			rb.velocity = v;
		}
		m_blob.transform.position = new Vector3(transform.position.x, 0.01f, transform.position.z);
	}

	// throws the ball from _from so that it goes through _to after _time seconds
	private void launch(Vector3 _from, Vector3 _to, float _time)
	{
		m_owner = null;
		transform.position = _from;
		rigidbody.velocity = (_to - _from) / _time - Physics.gravity * (0.5f * _time);
	}

	/// <summary>
	/// Shot at a basket; the board shots aim a little above and behind the rim.
	/// </summary>
	public void doShot(Vector3 _from, Basket _target, bool _useBoard)
	{
		m_basket = _target;
		Vector3 to = _target.position;
		if (_useBoard) to += new Vector3(Mathf.Sign(to.x) * 0.2f, 0.3f, 0);
		float dist = (to - _from).magnitude;
		launch(_from, to, 0.5f + dist * 0.07f);
		m_stateMachine.changeState(BallShot.instance);
	}

	public void doPass(Vector3 _from, Vector3 _to)
	{
		launch(_from, _to, Mathf.Max(0.3f, (_to - _from).magnitude / 12f + 0.15f));
		m_stateMachine.changeState(BallFree.instance);
	}

	/// <summary>
	/// Sends the ball to the rebounder's hands above his head.
	/// </summary>
	public void doRebound(Vector3 _pos)
	{
		launch(transform.position, new Vector3(_pos.x, 2.4f, _pos.z), 0.7f);
		m_stateMachine.changeState(BallFree.instance);
	}

	public void doHit(Vector3 _pos, Vector3 _vel)
	{
		m_owner = null;
		transform.position = _pos;
		rigidbody.velocity = _vel;
		m_stateMachine.changeState(BallFree.instance);
	}

	public void PlayRobo()
	{
		BasketCourt.court.playSound("robo");
	}

	/// <summary>
	/// A loose ball on the floor out of the lines is reported once by the client that plays the
	/// attacking team.
	/// </summary>
	public void testLost()
	{
		if (!isOut)
		{
			m_lostSent = false;
			return;
		}
		if (MatchManager.instance == null) return;
		State<MatchManager> s = MatchManager.instance.stateMachine.current;
		BasketTeam team = MatchManager.instance.attackingTeam;
		if (m_lostSent || (s != MatchPlay.instance && s != MatchThrowIn.instance) || team == null || team.net) return;
		m_lostSent = true;
		CNetwork.getMessage<CMSGARBBallOut>().sendData(position2D, team.cpuSend);
	}

	/// <summary>
	/// Called while the shot flies: once the ball falls to the rim it goes in, unless the basket is
	/// tapped or the ball is off the rim, and then it bounces off and a rebound is asked for.
	/// </summary>
	internal void checkBasket()
	{
		Rigidbody rb = rigidbody;
		Vector3 rim = m_basket.position;
		if (rb.velocity.y >= 0 || transform.position.y > rim.y) return;

		Vector3 off = transform.position - rim;
		off.y = 0;
		bool local = m_shooter == null || !m_shooter.net;
		if (!m_basket.tap && off.magnitude < 0.45f)
		{
			transform.position = rim;
			rb.velocity = new Vector3(0, -1.5f, 0);
			m_stateMachine.changeState(BallFree.instance);
			if (m_shooter == null || m_shooter.team == BasketTeam.me) MatchManager.instance.onScoring();
			else if (local) MatchManager.instance.onScoringCPU();
		}
		else
		{
			Vector3 outward = new Vector3(-Mathf.Sign(rim.x) * Random.Range(1.5f, 3.5f), Random.Range(2f, 3.5f), Random.Range(-2f, 2f));
			rb.velocity = outward;
			m_stateMachine.changeState(BallFree.instance);
			MatchManager.instance.onRebound(local);
		}
	}
}
