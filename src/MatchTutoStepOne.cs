using UnityEngine;

/// <summary>
/// Tutorial, paso 1: presentation. The court is hidden behind the welcome panel (the next step
/// shows it again) and the players stand aside; Return goes on from the next frame. Also holds
/// what every step uses to set out its drill.
/// </summary>
public class MatchTutoStepOne : State<MatchManager>
{
	private static MatchTutoStepOne m_instance = new MatchTutoStepOne();
	public static MatchTutoStepOne instance { get { return m_instance; } }

	private bool m_done;

	public override void Enter(MatchManager _match)
	{
		m_done = false;
		Camera.mainCamera.cullingMask = 0;
		setUp(BasketTeam.me);
		tuto.showStep(1);
	}

	// Not within Enter: the tutorial's match takes the step as begun after entering it.
	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		m_done = true;
		done(_match, 0);
	}

	public static tutorialGC tuto
	{
		get { return newRoot.root.getChildByName("tutorial") as tutorialGC; }
	}

	/// <summary>
	/// The player the human controls, and the teammate who works with him.
	/// </summary>
	public static BasketPlayer active
	{
		get { return BasketTeam.me.players[MatchManagerTutorial.ACTIVE_PLAYER]; }
	}

	public static BasketPlayer partner
	{
		get { return BasketTeam.me.players[MatchManagerTutorial.ACTIVE_PLAYER == 0 ? 1 : 0]; }
	}

	/// <summary>
	/// A point _out units from the basket _team attacks towards the centre, at _z across.
	/// </summary>
	public static Vector3 spot(BasketTeam _team, float _out, float _z)
	{
		Vector3 basket = _team.attackBasket.position2D;
		return new Vector3(basket.x - Mathf.Sign(basket.x) * _out, 0, _z);
	}

	/// <summary>
	/// Starts a drill: _attacking has the ball's side, the ball lies dead at the centre and every
	/// player waits along a sideline, the human's team on one side of the centre circle and the
	/// rivals on the other. The human controls the active player.
	/// </summary>
	public static void setUp(BasketTeam _attacking)
	{
		MatchManager.instance.m_attackingTeam = _attacking;
		BasketCourt.ball.owner = null;
		BasketCourt.ball.transform.position = new Vector3(0, 0.15f, 0);
		BasketCourt.ball.rigidbody.velocity = Vector3.zero;
		BasketCourt.ball.stateMachine.changeState(BallFoul.instance);
		for (int i = 0; i < BasketTeam.me.players.Length; i++)
			place(BasketTeam.me.players[i], new Vector3(-3f + i * 1.5f, 0, -7.5f), Vector3.zero, PlayerWait.instance);
		for (int i = 0; i < BasketTeam.you.players.Length; i++)
			place(BasketTeam.you.players[i], new Vector3(-3f + i * 1.5f, 0, 7.5f), Vector3.zero, PlayerWait.instance);
		BasketTeam.me.onControl = active;
	}

	public static void place(BasketPlayer _player, Vector3 _pos, Vector3 _look, State<BasketPlayer> _state)
	{
		_player.position = _player.target = _pos;
		_player.lookAt(_look, true);
		_player.stateMachine.changeState(_state, 2);
	}

	public static void giveBall(BasketPlayer _player)
	{
		BasketCourt.ball.owner = _player;
		BasketCourt.ball.stateMachine.changeState(BallGrab.instance);
	}

	/// <summary>
	/// The drill is done: Return will go on from _step.
	/// </summary>
	public static void done(MatchManager _match, ushort _step)
	{
		(_match as MatchManagerTutorial).m_usCurrentStep = _step;
		tuto.showContenedorInferior(true, true, false);
	}

	/// <summary>
	/// The drill went wrong: it is shown and set out again.
	/// </summary>
	public static void retry(MatchManager _match)
	{
		tuto.showContenedorInferior(true, false, true);
		_match.stateMachine.current.Enter(_match);
	}

	/// <summary>
	/// Each frame of a drill: the active player stays in the tutorial's controls (the match's
	/// actions end in the match's ones) and the others out of the match's positioning. A pass to
	/// a teammate the drill does not want sets it out again.
	/// </summary>
	public static void keepDrill(MatchManager _match)
	{
		State<BasketPlayer> state = active.stateMachine.current;
		if (state == PlayerControlNeutro.instance || state == PlayerControlDefend.instance)
			active.stateMachine.changeState(PlayerControlNeutroTutorial.instance, 2);
		else if (state == PlayerControlAttackCB.instance)
			active.stateMachine.changeState(PlayerControlAttackCBTutorial.instance, 2);
		foreach (BasketTeam team in new BasketTeam[] { BasketTeam.me, BasketTeam.you })
			foreach (BasketPlayer player in team.players)
			{
				if (player == active) continue;
				state = player.stateMachine.current;
				if (state == PlayerControlAttackCB.instance)
				{
					retry(_match);
					return;
				}
				if (state == PlayerMoveToOffensivePosition.instance || state == PlayerMoveToDefensivePosition.instance || state == PlayerChaseOpp.instance)
					player.stateMachine.changeState(PlayerWait.instance, 2);
			}
		// A ball left loose for 8 s means the drill failed.
		if (BasketCourt.ball.owner == null && _match.stateMachine.timeout == 0) _match.stateMachine.timeout = 8;
	}
}
