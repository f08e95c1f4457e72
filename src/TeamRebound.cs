using UnityEngine;

/**
 * State, el equipo va al rebote. After a shot the players without a task of their own head for a
 * spot round the basket, the defenders closer in than the attackers; the user's player stays
 * free. Once somebody holds the ball in live play the team plays on.
 */
public class TeamRebound : State<BasketTeam> {
	#region Singleton.
    private static TeamRebound m_instance = new TeamRebound();
    public static TeamRebound instance{get{return m_instance;}}
    #endregion

    override public void Enter(BasketTeam _team){
		if (_team.net) return;
		Basket basket = MatchManager.instance.attackingTeam.attackBasket;
		float radius = MatchManager.instance.attackingTeam == _team ? 2.8f : 2f;
		float back = -Mathf.Sign(basket.position.x);
		for (int i = 0; i < _team.players.Length; i++)
		{
			BasketPlayer p = _team.players[i];
			State<BasketPlayer> current = p.stateMachine.current;
			if ((p.onControl && !_team.cpu) || (current != PlayerWait.instance && current != PlayerMoveToOffensivePosition.instance
			    && current != PlayerMoveToDefensivePosition.instance))
				continue;
			// spots from -60 to 60 degrees in front of the basket
			float angle = (i - 2) * 30f * Mathf.Deg2Rad;
			p.moveMode = true;
			p.target = basket.position2D + new Vector3(back * Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
		}
    }

    override public void Execute(BasketTeam _team){
		if (MatchManager.instance.stateMachine.current == MatchPlay.instance && BasketCourt.ball.owner != null)
			_team.stateMachine.changeState(TeamPlay.instance);
    }
}
