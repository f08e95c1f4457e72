using UnityEngine;

/// <summary>
/// Tutorial, paso 13: cards. The player has the ball 6.5 units out; his shots miss, but the card in
/// the team's first slots (or one lent) gives the next ones an even chance. Done when a shot after
/// the card goes in; any other shot sets the drill out again, with the cards back.
/// </summary>
public class MatchTutoStepThirteen : State<MatchManager>
{
	private static MatchTutoStepThirteen m_instance = new MatchTutoStepThirteen();
	public static MatchTutoStepThirteen instance { get { return m_instance; } }

	private bool m_done;
	private bool m_shot;
	private bool m_cardUsed;
	private int m_availableCardID = -1;

	// A drill under way keeps the match in it.
	public override changeableMode changeable { get { return m_done ? changeableMode.normal : changeableMode.forzado; } }

	/// <summary>
	/// The first card the team has in its first three deck slots (those of the first quarter).
	/// </summary>
	public int AvailableCardID
	{
		get { return m_availableCardID; }
	}

	/// <summary>
	/// A card has been played from slot _slot (0 to 2).
	/// </summary>
	public void CardActivated(int _slot)
	{
		m_cardUsed = true;
	}

	public override void Enter(MatchManager _match)
	{
		m_done = m_shot = m_cardUsed = false;
		m_availableCardID = -1;
		teamDescriptor team = BasketTeam.me.descriptor;
		for (int i = 0; i < 3; i++)
		{
			if (m_availableCardID <= 0) m_availableCardID = team.cardSlots[i];
			// Every try has the cards again.
			team.cardsUsed[i] = 0;
		}
		// A team with no card there is lent the catalogue's first one for the tutorial's match.
		if (m_availableCardID <= 0)
			foreach (int id in cardDescriptor.descriptors.Keys)
			{
				m_availableCardID = team.cardSlots[0] = id;
				break;
			}
		cartasTalentosGC.instance.setQCards();
		MatchTutoStepOne.setUp(BasketTeam.me);
		MatchTutoStepOne.giveBall(MatchTutoStepOne.active);
		MatchTutoStepOne.place(MatchTutoStepOne.active, MatchTutoStepOne.spot(BasketTeam.me, 6.5f, 0f), BasketTeam.me.attackBasket.position, PlayerControlAttackCBTutorial.instance);
		PlayerShotJumpTutorial.instance.ScoreWithForcedProbability(0f);
		MatchTutoStepOne.tuto.showStep(13);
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
			// The basket takes the ball unless the shot was tapped (PlayerShotJumpTutorial).
			if (!m_cardUsed || BasketTeam.me.attackBasket.tap)
			{
				MatchTutoStepOne.retry(_match);
				return;
			}
			m_done = true;
			MatchTutoStepOne.done(_match, 12);
			return;
		}
		MatchTutoStepOne.keepDrill(_match);
	}

	public override void OnTimeout(MatchManager _match)
	{
		if (!m_done && !m_shot && BasketCourt.ball.owner == null) MatchTutoStepOne.retry(_match);
	}
}
