using UnityEngine;

/// <summary>
/// Tutorial, paso 10: the defensive rebound. A rival 6 units out shoots 1.5 s after the drill
/// starts and misses; the player, 2.5 units out from the basket, goes for the ball. Done when he
/// has it.
/// </summary>
public class MatchTutoStepTen : State<MatchManager>
{
	private static MatchTutoStepTen m_instance = new MatchTutoStepTen();
	public static MatchTutoStepTen instance { get { return m_instance; } }

	private bool m_done;
	private float m_shotTime;

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	public override void Enter(MatchManager _match)
	{
		m_done = false;
		MatchTutoStepOne.setUp(BasketTeam.you);
		BasketPlayer rival = BasketTeam.you.players[0];
		MatchTutoStepOne.giveBall(rival);
		MatchTutoStepOne.place(rival, MatchTutoStepOne.spot(BasketTeam.you, 6f, 2f), BasketTeam.you.attackBasket.position, PlayerWait.instance);
		MatchTutoStepOne.place(MatchTutoStepOne.active, MatchTutoStepOne.spot(BasketTeam.you, 2.5f, 0f), BasketTeam.you.attackBasket.position, PlayerControlNeutroTutorial.instance);
		BasketTeam.you.attackBasket.setTap(true);
		m_shotTime = Time.time + 1.5f;
		MatchTutoStepOne.tuto.showStep(10);
	}

	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		if (MatchTutoStepOne.active.haveBall)
		{
			m_done = true;
			MatchTutoStepOne.done(_match, 9);
			return;
		}
		BasketPlayer rival = BasketTeam.you.players[0];
		if (m_shotTime > 0 && Time.time > m_shotTime && rival.haveBall)
		{
			m_shotTime = 0;
			rival.stateMachine.changeState(PlayerShot.instance, 2);
		}
		MatchTutoStepOne.keepDrill(_match);
	}

	public override void OnTimeout(MatchManager _match)
	{
		if (!m_done && BasketCourt.ball.owner == null) MatchTutoStepOne.retry(_match);
	}
}
