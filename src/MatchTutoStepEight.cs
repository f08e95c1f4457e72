using UnityEngine;

/// <summary>
/// Tutorial, paso 8: stealing. At the human's own basket a rival holds the ball a step in front of
/// the player, who steals it with A. Done when he has picked the ball up.
/// </summary>
public class MatchTutoStepEight : State<MatchManager>
{
	private static MatchTutoStepEight m_instance = new MatchTutoStepEight();
	public static MatchTutoStepEight instance { get { return m_instance; } }

	private bool m_done;

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	public override void Enter(MatchManager _match)
	{
		m_done = false;
		MatchTutoStepOne.setUp(BasketTeam.you);
		BasketPlayer rival = BasketTeam.you.players[0];
		MatchTutoStepOne.giveBall(rival);
		MatchTutoStepOne.place(rival, MatchTutoStepOne.spot(BasketTeam.you, 6f, 0f), BasketTeam.you.attackBasket.position, PlayerWait.instance);
		MatchTutoStepOne.place(MatchTutoStepOne.active, MatchTutoStepOne.spot(BasketTeam.you, 5f, 0f), rival.position, PlayerControlNeutroTutorial.instance);
		MatchTutoStepOne.tuto.showStep(8);
	}

	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		if (MatchTutoStepOne.active.haveBall)
		{
			m_done = true;
			MatchTutoStepOne.done(_match, 7);
			return;
		}
		MatchTutoStepOne.keepDrill(_match);
	}

	public override void OnTimeout(MatchManager _match)
	{
		if (!m_done && BasketCourt.ball.owner == null) MatchTutoStepOne.retry(_match);
	}
}
