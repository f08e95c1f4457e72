using UnityEngine;

/**
 * State, el equipo juega. While the ball is live, the user controls his team's ball carrier, and a
 * player whose task no longer fits his team's role (taking a position or defending on the wrong
 * side of the ball, carrying the ball to a position) or who has none is sent to the neutral state,
 * which gives him the right one.
 */
public class TeamPlay : State<BasketTeam> {
	#region Singleton.
    private static TeamPlay m_instance = new TeamPlay();
    public static TeamPlay instance{get{return m_instance;}}
    #endregion

    override public void Enter(BasketTeam _team){
		Execute(_team);
    }

    override public void Execute(BasketTeam _team){
		if (_team.net || MatchManager.instance.stateMachine.current != MatchPlay.instance) return;
		bool attacking = MatchManager.instance.attackingTeam == _team;
		BasketPlayer owner = BasketCourt.ball.owner;
		if (!_team.cpu && owner != null && owner.team == _team) _team.onControl = owner;

		foreach (BasketPlayer p in _team.players)
		{
			State<BasketPlayer> current = p.stateMachine.current;
			bool offence = current == PlayerMoveToOffensivePosition.instance;
			bool defence = current == PlayerMoveToDefensivePosition.instance || current == PlayerControlDefend.instance;
			if (current == null || (attacking && defence) || (!attacking && offence) || (p == owner && (offence || defence)))
				p.stateMachine.changeState(PlayerControlNeutro.instance, 1);
		}
    }
}
