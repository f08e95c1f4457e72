/*
 * Tutorial spin: keeps PlayerSpin's behavior but ends into tutorial attack control.
 */
using UnityEngine;

[NetState(PlayerStates.None)]
public class PlayerSpinTutorial : PlayerSpin
{
    private static readonly PlayerSpinTutorial m_instance = new PlayerSpinTutorial();

    /// <value>The instance.</value>
    new public static PlayerSpinTutorial instance
    {
        get
        {
            return m_instance;
        }
    }

    public override void Execute( BasketPlayer _player )
    {
        // Ends when the animation is disabled, or when it is still enabled but its time has
        // reached its length.
        if( !m_animState.enabled || m_animState.time >= m_animState.length ){
            _player.stateMachine.endState( PlayerControlAttackCBTutorial.instance );
        }
    }

}
