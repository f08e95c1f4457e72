using UnityEngine;


/// <summary>
/// Hook shot, mirrored left or right by which side of the player the basket lies on.
/// </summary>
public class PlayerHook : State<BasketPlayer>
{
    private static readonly PlayerHook m_instance = new PlayerHook();

    /// <value>The instance.</value>
    public static PlayerHook instance
    {
        get
        {
            return m_instance;
        }
    }

	private AnimationState m_anmState;

    /// <summary>
    /// Gets a value indicating whether this <see cref="PlayerHook"/> net override.
    /// </summary>
    /// <value><c>true</c> if net override; otherwise, <c>false</c>.</value>
    public override bool netOverride
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="PlayerHook"/> changeable.
    /// </summary>
    /// <value>The changeable.</value>
    public override changeableMode changeable
    {
        get
        {
            return changeableMode.forzado;
        }
    }

    /// <summary>
    /// Enter the specified player.
    /// </summary>
    /// <param name="player">Player.</param>
    public override void Enter( BasketPlayer player )
    {
        player.moveMode = false;
        // Dot product with the player's right vector: positive means the basket is to the right,
        // giving the left-hand hook.
        float side = Vector3.Dot( player.team.attackBasket.position - player.position, player.transform.right );
        if( side > 0 ) m_anmState = player.Play( "TiroGanchoIzq", false );
        else                m_anmState = player.Play( "TiroGanchoDer", false );
        // Only the local side sends; the final value tells this shot apart from the fade-away,
        // which sends 1.
        if(!player.net)CNetwork.getMessage<CMSGARBShot>().sendData(player.id, 0, 2);
    }

    /// <summary>
    /// Execute the specified player.
    /// </summary>
    /// <param name="player">Player.</param>
    public override void Execute( BasketPlayer player )
    {
        player.lookAt( player.team.attackBasket.position, false, true );
        // Unlike the fade-away this uses changeState rather than endState when the animation
        // stops.
        if( !m_anmState.enabled )
            player.stateMachine.changeState( PlayerControlNeutro.instance );
    }

    /// <summary>
    /// Ons the event.
    /// </summary>
    /// <param name="_player">Player.</param>
    /// <param name="_event">Event.</param>
    public override void OnEvent( BasketPlayer _player, string _event)
    {
        if( _event == "hide" )
        {
            // The shot fires only while the player still holds the ball at the "hide" event, so a
            // lost ball produces no shot.
            if (_player.haveBall)
            {
                BasketCourt.ball.doShot(_player.ballPosition, _player.team.attackBasket, CMSGARBShot.useBoard);
                BasketTeam.me.stateMachine.changeState(TeamRebound.instance);
                // esperar a confirmacion del server antes de pasar al rival
                if (!BasketTeam.you.net) BasketTeam.you.stateMachine.changeState(TeamRebound.instance);
            }
        }
    }

}
