using UnityEngine;

/// <summary>
/// Live ball: the teams play and the clocks run. The team whose player holds the ball attacks, and
/// the client that plays it calls a back-court violation when its ball carrier goes back to his
/// own half after crossing.
/// </summary>
public class MatchPlay : State<MatchManager>
{
	private static MatchPlay m_instance = new MatchPlay();
	public static MatchPlay instance
	{
		get { return m_instance; }
	}

	private bool m_crossed;

	public override void Enter(MatchManager _match)
	{
		m_crossed = false;
		foreach (BasketTeam team in new BasketTeam[] { BasketTeam.me, BasketTeam.you })
		{
			if (team.net) continue;
			if (team.stateMachine.current == TeamPlay.instance)
				TeamPlay.instance.Enter(team);
			else
				team.stateMachine.changeState(TeamPlay.instance);
		}
	}

	public override void Execute(MatchManager _match)
	{
		BasketPlayer owner = BasketCourt.ball.owner;
		if (owner == null) return;
		if (owner.team != _match.attackingTeam)
		{
			_match.attackingTeam = owner.team;
			return;
		}
		if (owner.net) return;
		if (!owner.mySide)
		{
			m_crossed = true;
		}
		else if (m_crossed)
		{
			m_crossed = false;
			CNetwork.getMessage<CMSGARBCourtBack>().sendData((byte)owner.team.id);
		}
	}
}
