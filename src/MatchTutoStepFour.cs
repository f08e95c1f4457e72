using UnityEngine;

/// <summary>
/// Tutorial, paso 4: the jump shot. The player has the ball 6.5 units out, in front of the basket;
/// every jump shot goes in here. Done when his shot is over.
/// </summary>
public class MatchTutoStepFour : State<MatchManager>
{
	private static MatchTutoStepFour m_instance = new MatchTutoStepFour();
	public static MatchTutoStepFour instance { get { return m_instance; } }

	private bool m_done;
	private bool m_shot;

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	public override void Enter(MatchManager _match)
	{
		m_done = m_shot = false;
		MatchTutoStepOne.setUp(BasketTeam.me);
		MatchTutoStepOne.giveBall(MatchTutoStepOne.active);
		MatchTutoStepOne.place(MatchTutoStepOne.active, MatchTutoStepOne.spot(BasketTeam.me, 6.5f, 0f), BasketTeam.me.attackBasket.position, PlayerControlAttackCBTutorial.instance);
		PlayerShotJumpTutorial.instance.ScoreWithForcedProbability(100f);
		MatchTutoStepOne.tuto.showStep(4);
	}

	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		State<BasketPlayer> state = MatchTutoStepOne.active.stateMachine.current;
		if (state == PlayerShotJumpTutorial.instance || state == PlayerShot.instance)
		{
			m_shot = true;
		}
		else if (m_shot)
		{
			m_done = true;
			MatchTutoStepOne.done(_match, 3);
			return;
		}
		MatchTutoStepOne.keepDrill(_match);
	}

	public override void OnTimeout(MatchManager _match)
	{
		if (!m_done && !m_shot && BasketCourt.ball.owner == null) MatchTutoStepOne.retry(_match);
	}
}
