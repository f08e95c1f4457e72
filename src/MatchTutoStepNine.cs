using UnityEngine;

/// <summary>
/// Tutorial, paso 9: blocking. A rival 5 units out from the human's own basket shoots 2 s after
/// the drill starts, with the player a step in front of him; B jumps to block. Done on a block.
/// </summary>
public class MatchTutoStepNine : State<MatchManager>
{
	private static MatchTutoStepNine m_instance = new MatchTutoStepNine();
	public static MatchTutoStepNine instance { get { return m_instance; } }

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
		MatchTutoStepOne.place(rival, MatchTutoStepOne.spot(BasketTeam.you, 5f, 0f), BasketTeam.you.attackBasket.position, PlayerWait.instance);
		MatchTutoStepOne.place(MatchTutoStepOne.active, MatchTutoStepOne.spot(BasketTeam.you, 4f, 0f), rival.position, PlayerControlNeutroTutorial.instance);
		m_shotTime = Time.time + 2f;
		MatchTutoStepOne.tuto.showStep(9);
	}

	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		if (MatchTutoStepOne.active.stateMachine.current == PlayerBlockJumpDo.instance)
		{
			m_done = true;
			MatchTutoStepOne.done(_match, 8);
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
		if (!m_done) MatchTutoStepOne.retry(_match);
	}
}
