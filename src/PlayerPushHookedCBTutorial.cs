/*
 * Tutorial variant of the hooked push: a singleton that keeps everything from PlayerPushHookedCB
 * except Execute, which sends the player to tutorial hooked control.
 */
using UnityEngine;

[NetState(PlayerStates.None)]
public class PlayerPushHookedCBTutorial : PlayerPushHookedCB
{
    private static readonly PlayerPushHookedCBTutorial m_instance = new PlayerPushHookedCBTutorial();

    /// <value>The instance.</value>
    public new static PlayerPushHookedCBTutorial instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Execute the specified player.
    /// </summary>
    /// <param name="player">Player.</param>
    public override void Execute( BasketPlayer player )
    {
        // Checked every tick; the player stays here until the inherited animation is no longer
        // enabled.
        if( !m_animState.enabled ){
			player.stateMachine.changeState( PlayerControlHookedCBTutorial.instance.setParam(player,0) );
        }
    }


}
