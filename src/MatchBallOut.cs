using UnityEngine;

/// <summary>
/// Dead ball (the ball stays stopped, as after a foul, until it is put in play): play restarts
/// from outPosition with the attacking team's ball. Its player nearest to that point goes to put
/// the ball in play and the one nearest to the reception spot goes to receive; everybody else
/// takes his position. Only the teams played on this client are given orders.
/// </summary>
public class MatchBallOut : State<MatchManager>
{
	private static MatchBallOut m_instance = new MatchBallOut();
	public static MatchBallOut instance
	{
		get { return m_instance; }
	}

	public override void Enter(MatchManager _match)
	{
		_match.posesionTime = 15000;
		if (inGameGC.instance != null)
			inGameGC.instance.updateTimers();
		BasketBall ball = BasketCourt.ball;
		if (ball.owner != null) ball.doHit(ball.position, Vector3.zero);
		ball.stateMachine.changeState(BallFoul.instance);

		BasketTeam attack = _match.attackingTeam;
		if (!attack.net)
		{
			BasketPlayer inbounder = attack.players[0];
			foreach (BasketPlayer p in attack.players)
			{
				if ((p.position - _match.outPosition).sqrMagnitude < (inbounder.position - _match.outPosition).sqrMagnitude) inbounder = p;
			}
			// the receiver waits 6 units in from the throw-in point, toward the basket attacked
			Vector3 spot = _match.outPosition + (attack.attackBasket.position2D - _match.outPosition).normalized * 6f;
			BasketPlayer receiver = null;
			foreach (BasketPlayer p in attack.players)
			{
				if (p != inbounder && (receiver == null || (p.position - spot).sqrMagnitude < (receiver.position - spot).sqrMagnitude)) receiver = p;
			}
			attack.targetPlayer = null;
			foreach (BasketPlayer p in attack.players)
			{
				if (p == inbounder) p.stateMachine.changeState(PlayerGoToStartCB.instance, 2);
				else if (p == receiver) p.stateMachine.changeState(PlayerMoveToReceptionPosition.instance, 2);
				else p.stateMachine.changeState(PlayerMoveToOffensivePosition.instance, 1);
			}
		}

		BasketTeam defence = attack.opponent;
		if (!defence.net)
		{
			foreach (BasketPlayer p in defence.players)
			{
				if (p.onControl && !defence.cpu) p.stateMachine.changeState(PlayerControlDefend.instance, 1);
				else p.stateMachine.changeState(PlayerMoveToDefensivePosition.instance, 1);
			}
		}
	}
}
