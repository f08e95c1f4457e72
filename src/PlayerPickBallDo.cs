using UnityEngine;

/// <summary>
/// Estado en el que el player obtiene la posesión: confirmed by CMSGARBPickBall, the player holds
/// the ball and goes on as its carrier (MatchPlay gives his team the attack while play is live).
/// </summary>
public class PlayerPickBallDo : State<BasketPlayer>
{
	private static readonly PlayerPickBallDo m_instance = new PlayerPickBallDo();

	public static PlayerPickBallDo instance
	{
		get { return m_instance; }
	}

	public override changeableMode changeable { get { return changeableMode.forzado; } }

	public override void Enter(BasketPlayer _player)
	{
		BasketCourt.ball.owner = _player;
		BasketCourt.ball.stateMachine.changeState(BallGrab.instance);
		_player.team.onControl = _player;
		_player.moveMode = false;
		_player.stop();
		_player.Play("IdleCB", false);
		// The reply brings the possession and game clocks.
		if (!_player.net) CNetwork.getMessage<CMSGARBGetBall>().sendData(_player.id);
	}

	public override void Execute(BasketPlayer _player)
	{
		_player.stateMachine.endState(PlayerControlNeutro.instance);
	}

	/// <summary>
	/// The ball is loose: nobody has it, it is free or just blocked, and it is passed to nobody.
	/// </summary>
	public static bool loose
	{
		get
		{
			BasketBall ball = BasketCourt.ball;
			if (ball.owner != null || (ball.stateMachine.current != BallFree.instance && ball.stateMachine.current != BallBlock.instance))
				return false;
			foreach (BasketTeam team in new BasketTeam[] { BasketTeam.me, BasketTeam.you })
				foreach (BasketPlayer p in team.players)
					if (p.stateMachine.current == PlayerReceiveBall.instance || p.stateMachine.current == PlayerWaitBall.instance) return false;
			return true;
		}
	}

	/// <summary>
	/// A loose ball is run for by the nearest player of each team, if it is within _range of him,
	/// and picked up once it is under 1 unit away and below 2.5 high. The ball is taken at once so
	/// the request is sent only once. True while he goes for it.
	/// </summary>
	public static bool looseBall(BasketPlayer _player, float _range)
	{
		BasketBall ball = BasketCourt.ball;
		if (!loose) return false;
		float dist = Utils.Distance2D(ball.position, _player.position);
		if (dist > _range) return false;
		foreach (BasketPlayer mate in _player.team.players)
			if (mate != _player && Utils.Distance2D(ball.position, mate.position) < dist) return false;
		if (dist < 1f && ball.position.y < 2.5f)
		{
			ball.owner = _player;
			CNetwork.getMessage<CMSGARBPickBall>().sendData(_player.id);
		}
		else
		{
			_player.target = ball.position2D;
		}
		return true;
	}
}
