using UnityEngine;

/// <summary>
/// Tutorial, paso 3: passing. The player has the ball and a teammate waits 6 units across; done
/// when the teammate has caught the pass.
/// </summary>
public class MatchTutoStepThree : State<MatchManager>
{
	private static MatchTutoStepThree m_instance = new MatchTutoStepThree();
	public static MatchTutoStepThree instance { get { return m_instance; } }

	private bool m_done;

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	public override void Enter(MatchManager _match)
	{
		m_done = false;
		MatchTutoStepOne.setUp(BasketTeam.me);
		BasketPlayer player = MatchTutoStepOne.active;
		BasketPlayer mate = MatchTutoStepOne.partner;
		MatchTutoStepOne.place(mate, MatchTutoStepOne.spot(BasketTeam.me, 8f, 3f), MatchTutoStepOne.spot(BasketTeam.me, 8f, -3f), PlayerWait.instance);
		MatchTutoStepOne.giveBall(player);
		MatchTutoStepOne.place(player, MatchTutoStepOne.spot(BasketTeam.me, 8f, -3f), mate.position, PlayerControlAttackCBTutorial.instance);
		MatchTutoStepOne.tuto.showStep(3);
	}

	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		BasketPlayer mate = MatchTutoStepOne.partner;
		if (mate.haveBall && mate.stateMachine.current != PlayerReceiveBall.instance)
		{
			m_done = true;
			BasketTeam.me.onControl = MatchTutoStepOne.active;
			mate.stateMachine.changeState(PlayerWait.instance, 2);
			MatchTutoStepOne.done(_match, 2);
			return;
		}
		MatchTutoStepOne.keepDrill(_match);
	}

	public override void OnTimeout(MatchManager _match)
	{
		if (!m_done && BasketCourt.ball.owner == null) MatchTutoStepOne.retry(_match);
	}
}
