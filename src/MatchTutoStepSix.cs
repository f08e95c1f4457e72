using UnityEngine;

/// <summary>
/// Tutorial, paso 6: the spin. A rival stands 1.2 units in front of the ball carrier, who must
/// walk at him and press A. Done when the spin is over.
/// </summary>
public class MatchTutoStepSix : State<MatchManager>
{
	private static MatchTutoStepSix m_instance = new MatchTutoStepSix();
	public static MatchTutoStepSix instance { get { return m_instance; } }

	private bool m_done;
	private bool m_spun;

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	public override void Enter(MatchManager _match)
	{
		m_done = m_spun = false;
		MatchTutoStepOne.setUp(BasketTeam.me);
		BasketPlayer player = MatchTutoStepOne.active;
		MatchTutoStepOne.giveBall(player);
		MatchTutoStepOne.place(player, MatchTutoStepOne.spot(BasketTeam.me, 9f, 0f), BasketTeam.me.attackBasket.position, PlayerControlAttackCBTutorial.instance);
		MatchTutoStepOne.place(BasketTeam.you.players[0], MatchTutoStepOne.spot(BasketTeam.me, 7.8f, 0f), player.position, PlayerWait.instance);
		MatchTutoStepOne.tuto.showStep(6);
	}

	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		if (MatchTutoStepOne.active.stateMachine.current == PlayerSpinTutorial.instance)
		{
			m_spun = true;
		}
		else if (m_spun)
		{
			m_done = true;
			MatchTutoStepOne.done(_match, 5);
			return;
		}
		MatchTutoStepOne.keepDrill(_match);
	}

	public override void OnTimeout(MatchManager _match)
	{
		if (!m_done && BasketCourt.ball.owner == null) MatchTutoStepOne.retry(_match);
	}
}
