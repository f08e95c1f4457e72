using UnityEngine;

/// <summary>
/// Tutorial, paso 7: held up by a rival pressing on him, the ball carrier pushes him off with A.
/// Done once he is free.
/// </summary>
public class MatchTutoStepSeven : State<MatchManager>
{
	private static MatchTutoStepSeven m_instance = new MatchTutoStepSeven();
	public static MatchTutoStepSeven instance { get { return m_instance; } }

	private bool m_done;

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	public override void Enter(MatchManager _match)
	{
		m_done = false;
		MatchTutoStepOne.setUp(BasketTeam.me);
		BasketPlayer player = MatchTutoStepOne.active;
		MatchTutoStepOne.giveBall(player);
		MatchTutoStepOne.place(player, MatchTutoStepOne.spot(BasketTeam.me, 9f, 0f), BasketTeam.me.attackBasket.position, PlayerControlHookedCBTutorial.instance.setParam(player, 1));
		MatchTutoStepOne.place(BasketTeam.you.players[0], MatchTutoStepOne.spot(BasketTeam.me, 8.2f, 0f), player.position, PlayerWait.instance);
		MatchTutoStepOne.tuto.showStep(7);
	}

	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		BasketPlayer player = MatchTutoStepOne.active;
		if (player.stateMachine.current == PlayerControlHookedCBTutorial.instance && PlayerControlHookedCBTutorial.instance.getParam(player) == 0)
		{
			m_done = true;
			MatchTutoStepOne.done(_match, 6);
			return;
		}
		MatchTutoStepOne.keepDrill(_match);
	}

	public override void OnTimeout(MatchManager _match)
	{
		if (!m_done && BasketCourt.ball.owner == null) MatchTutoStepOne.retry(_match);
	}
}
