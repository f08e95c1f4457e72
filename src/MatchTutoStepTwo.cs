using UnityEngine;

/// <summary>
/// Tutorial, paso 2: moving. Done once the player has walked 3 units from where he starts.
/// </summary>
public class MatchTutoStepTwo : State<MatchManager>
{
	private static MatchTutoStepTwo m_instance = new MatchTutoStepTwo();
	public static MatchTutoStepTwo instance { get { return m_instance; } }

	private bool m_done;
	private Vector3 m_start;

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	public override void Enter(MatchManager _match)
	{
		m_done = false;
		MatchTutoStepOne.setUp(BasketTeam.me);
		m_start = MatchTutoStepOne.spot(BasketTeam.me, 10f, 0f);
		MatchTutoStepOne.place(MatchTutoStepOne.active, m_start, BasketTeam.me.attackBasket.position, PlayerControlNeutroTutorial.instance);
		MatchTutoStepOne.tuto.showStep(2);
	}

	public override void Execute(MatchManager _match)
	{
		MatchTutoStepOne.keepDrill(_match);
		if (!m_done && (MatchTutoStepOne.active.position - m_start).sqrMagnitude > 3f * 3f)
		{
			m_done = true;
			MatchTutoStepOne.done(_match, 1);
		}
	}
}
