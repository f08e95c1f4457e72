using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial, paso 12: talents. The player has the ball 6.5 units out and the first talent there is
/// is offered on him; his shots miss unless he uses it first, which makes the next one go in. Done when a shot
/// after the talent is over; a shot without it sets the drill out again.
/// </summary>
public class MatchTutoStepTwelve2 : State<MatchManager>
{
	private static MatchTutoStepTwelve2 m_instance = new MatchTutoStepTwelve2();
	public static MatchTutoStepTwelve2 instance { get { return m_instance; } }

	private bool m_done;
	private bool m_shot;
	private bool m_talentUsed;
	private int[] m_availableTalents = new int[0];

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	/// <summary>
	/// Every talent there is counts here.
	/// </summary>
	public int[] AvailableTalents
	{
		get { return m_availableTalents; }
	}

	public BasketPlayer TalentedPlayer
	{
		get { return MatchTutoStepOne.active; }
	}

	public void TalentActivated()
	{
		m_talentUsed = true;
	}

	public override void Enter(MatchManager _match)
	{
		m_done = m_shot = m_talentUsed = false;
		m_availableTalents = new List<int>(talentDescriptor.descriptors.Keys).ToArray();
		MatchTutoStepOne.setUp(BasketTeam.me);
		MatchTutoStepOne.giveBall(MatchTutoStepOne.active);
		// The first talent is offered in the match's talent slot.
		if (m_availableTalents.Length > 0) cartasTalentosGC.instance.setTalent(0, m_availableTalents[0], TalentedPlayer);
		MatchTutoStepOne.place(MatchTutoStepOne.active, MatchTutoStepOne.spot(BasketTeam.me, 6.5f, 0f), BasketTeam.me.attackBasket.position, PlayerControlAttackCBTutorial.instance);
		PlayerShotJumpTutorial.instance.ScoreWithForcedProbability(0f);
		PlayerShotJumpTutorial.instance.ForceBallScored(false);
		MatchTutoStepOne.tuto.showStep(12);
	}

	public override void Execute(MatchManager _match)
	{
		if (m_done) return;
		State<BasketPlayer> state = MatchTutoStepOne.active.stateMachine.current;
		if (state == PlayerShotJumpTutorial.instance || state == PlayerShot.instance || state == PlayerLayUp.instance)
		{
			m_shot = true;
		}
		else if (m_shot)
		{
			m_shot = false;
			if (!m_talentUsed)
			{
				MatchTutoStepOne.retry(_match);
				return;
			}
			m_done = true;
			MatchTutoStepOne.done(_match, 11);
			return;
		}
		MatchTutoStepOne.keepDrill(_match);
	}

	public override void OnTimeout(MatchManager _match)
	{
		if (!m_done && !m_shot && BasketCourt.ball.owner == null) MatchTutoStepOne.retry(_match);
	}
}
