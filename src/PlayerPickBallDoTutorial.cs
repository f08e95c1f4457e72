using UnityEngine;

/// <summary>
/// Estado en el que el player obtiene la posesión.
/// </summary>
public class PlayerPickBallDoTutorial : PlayerPickBallDo
{
    private static readonly PlayerPickBallDoTutorial m_instance = new PlayerPickBallDoTutorial();

    /// <value>The instance.</value>
    public new static PlayerPickBallDoTutorial instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Enter the specified player.
    /// </summary>
    /// <param name="player">Player.</param>
    public override void Enter( BasketPlayer player )
    {
		// Both branches set the attacking team; only the follow-up state differs by team.
		if(player.team == BasketTeam.me) {
			MatchManager.instance.attackingTeam = player.team;
			player.stateMachine.changeState(PlayerControlAttackCBTutorial.instance, 2);
		}
		else{
			MatchManager.instance.attackingTeam = player.team;
			player.stateMachine.changeState(PlayerControlNeutroTutorial.instance, 2);
		}
    }
}
