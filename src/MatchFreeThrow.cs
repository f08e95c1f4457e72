using UnityEngine;

/// <summary>
/// Free throw for the attacking team's controlled player: he goes to the line with the ball, the
/// others line up along the lane and after two seconds he shoots. Once the shot is over without a
/// basket, play goes on.
/// </summary>
public class MatchFreeThrow : State<MatchManager>
{
	private static MatchFreeThrow m_instance = new MatchFreeThrow();
	public static MatchFreeThrow instance
	{
		get { return m_instance; }
	}

	// distance from the basket to the free-throw line
	private const float m_line = 4.44f;

	private BasketPlayer m_shooter;
	private bool m_flying;

	public override void Enter(MatchManager _match)
	{
		BasketTeam attack = _match.attackingTeam;
		Basket basket = attack.attackBasket;
		m_shooter = attack.onControl != null ? attack.onControl : attack.players[0];
		m_flying = false;

		int k = 0;
		foreach (BasketTeam team in new BasketTeam[] { attack, attack.opponent })
		{
			foreach (BasketPlayer p in team.players)
			{
				Vector3 pos;
				if (p == m_shooter)
				{
					pos = basket.position2D - new Vector3(m_line * attack.direction, 0, 0);
				}
				else
				{
					// two at each side of the lane for each team, alternating
					pos = basket.position2D - new Vector3((1.2f + (k / 2) * 1.1f) * attack.direction, 0, (k % 2 == 0 ? 2.3f : -2.3f));
					k++;
				}
				p.position = pos;
				p.target = pos;
				p.lookAt(basket.position, true);
				if (!team.net && p != m_shooter) p.stateMachine.changeState(PlayerWait.instance, 2);
			}
		}
		BasketCourt.ball.owner = m_shooter;
		_match.stateMachine.timeout = 2;
	}

	public override void OnTimeout(MatchManager _match)
	{
		if (m_shooter.net) return;
		CNetwork.getMessage<CMSGARBShotFT>().sendData(m_shooter.id);
		m_shooter.stateMachine.changeState(PlayerControlFreeThrowCBShot.instance, 2);
	}

	public override void Execute(MatchManager _match)
	{
		if (BasketCourt.ball.stateMachine.current == BallShot.instance)
			m_flying = true;
		else if (m_flying)
			_match.stateMachine.changeState(MatchPlay.instance);
	}
}
