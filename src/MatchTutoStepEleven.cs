using UnityEngine;

/// <summary>
/// Tutorial, paso 11: the free throw. The player waits with the ball on the free-throw line and
/// shoots with B; it goes in. Done when the throw is over.
/// </summary>
public class MatchTutoStepEleven : State<MatchManager>
{
	private static MatchTutoStepEleven m_instance = new MatchTutoStepEleven();
	public static MatchTutoStepEleven instance { get { return m_instance; } }

	private bool m_done;
	private bool m_shot;
	private bool m_waitRelease;

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	public override void Enter(MatchManager _match)
	{
		m_done = m_shot = false;
		m_waitRelease = ControlPlay.actionB;
		MatchTutoStepOne.setUp(BasketTeam.me);
		MatchTutoStepOne.giveBall(MatchTutoStepOne.active);
		MatchTutoStepOne.place(MatchTutoStepOne.active, MatchTutoStepOne.spot(BasketTeam.me, 4.6f, 0f), BasketTeam.me.attackBasket.position, PlayerWait.instance);
		MatchTutoStepOne.tuto.showStep(11);
	}

	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		BasketPlayer player = MatchTutoStepOne.active;
		if (player.stateMachine.current == PlayerControlFreeThrowCBShot.instance)
		{
			m_shot = true;
			return;
		}
		if (m_shot)
		{
			m_done = true;
			MatchTutoStepOne.done(_match, 10);
			return;
		}
		if (m_waitRelease)
		{
			m_waitRelease = ControlPlay.actionB;
		}
		else if (ControlPlay.actionB && player.haveBall)
		{
			player.stateMachine.changeState(PlayerControlFreeThrowCBShot.instance, 2);
			// Offline every throw is sent as a miss; this one goes in.
			BasketTeam.me.attackBasket.setTap(false);
			CMSGARBShot.m_puntos = 1;
		}
	}
}
