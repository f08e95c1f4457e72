using UnityEngine;

/// <summary>
/// Tip-off: the teams line up round the centre circle (tactic 2,0, x mirrored by each team's
/// direction), the ball waits over the centre and after two seconds the jumpers (slot 4) jump.
/// </summary>
public class MatchStarterJump : State<MatchManager>
{
	private static MatchStarterJump m_instance = new MatchStarterJump();
	public static MatchStarterJump instance
	{
		get { return m_instance; }
	}

	private const int m_jumper = 4;

	public override void Enter(MatchManager _match)
	{
		MatchManager.startGame = true;
		_match.posesionTime = 15000;

		BasketBall ball = BasketCourt.ball;
		ball.owner = null;
		ball.stateMachine.changeState(BallGrab.instance);
		ball.position = new Vector3(0, 2.6f, 0);

		Vector3[] spots = TacticLibrary.instance.get(2, 0);
		foreach (BasketTeam team in new BasketTeam[] { BasketTeam.me, BasketTeam.you })
		{
			for (int i = 0; i < 5; i++)
			{
				BasketPlayer p = team.players[i];
				Vector3 pos = spots[i];
				pos.x *= team.direction;
				p.position = pos;
				p.target = pos;
				p.lookAt(Vector3.zero, true);
				if (team.net) continue;
				p.stateMachine.changeState(i == m_jumper ? (State<BasketPlayer>)PlayerGoJumpBall.instance : PlayerWait.instance, 2);
			}
		}
		_match.stateMachine.timeout = 2;
	}

	public override void OnTimeout(MatchManager _match)
	{
		foreach (BasketTeam team in new BasketTeam[] { BasketTeam.me, BasketTeam.you })
		{
			if (!team.net) team.players[m_jumper].stateMachine.changeState(PlayerJumpBallWait.instance, 2);
		}
	}
}
