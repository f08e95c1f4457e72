using UnityEngine;

/// <summary>
/// Tutorial, paso 5: the lay-up. The player has the ball 6 units out and 3 to the side, and must
/// drive within 4.5 units of the basket before shooting. Done when his lay-up is over.
/// </summary>
public class MatchTutoStepFive : State<MatchManager>
{
	private static MatchTutoStepFive m_instance = new MatchTutoStepFive();
	public static MatchTutoStepFive instance { get { return m_instance; } }

	private bool m_done;
	private bool m_shot;

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	public override void Enter(MatchManager _match)
	{
		m_done = m_shot = false;
		MatchTutoStepOne.setUp(BasketTeam.me);
		MatchTutoStepOne.giveBall(MatchTutoStepOne.active);
		MatchTutoStepOne.place(MatchTutoStepOne.active, MatchTutoStepOne.spot(BasketTeam.me, 6f, 3f), BasketTeam.me.attackBasket.position, PlayerControlAttackCBTutorial.instance);
		MatchTutoStepOne.tuto.showStep(5);
	}

	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		if (MatchTutoStepOne.active.stateMachine.current == PlayerLayUp.instance)
		{
			m_shot = true;
		}
		else if (m_shot)
		{
			m_done = true;
			MatchTutoStepOne.done(_match, 4);
			return;
		}
		MatchTutoStepOne.keepDrill(_match);
	}

	public override void OnTimeout(MatchManager _match)
	{
		if (!m_done && !m_shot && BasketCourt.ball.owner == null) MatchTutoStepOne.retry(_match);
	}
}
