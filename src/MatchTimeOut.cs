using UnityEngine;

/// <summary>
/// Play is stopped (time-out, end of a quarter or of the game): the ball is dropped dead, no answer to
/// a play is awaited any more and the teams go to their benches.
/// </summary>
public class MatchTimeOut : State<MatchManager>
{
	private static MatchTimeOut m_instance = new MatchTimeOut();
	public static MatchTimeOut instance
	{
		get { return m_instance; }
	}

	public override void Enter(MatchManager _match)
	{
		BasketBall ball = BasketCourt.ball;
		if (ball.owner != null) ball.doHit(ball.position, Vector3.zero);
		ball.stateMachine.changeState(BallFoul.instance);
		MatchManager.waitResp = false;
		foreach (BasketTeam team in new BasketTeam[] { BasketTeam.me, BasketTeam.you })
		{
			if (!team.net) team.stateMachine.changeState(TeamTimeOut.instance);
		}
	}
}
