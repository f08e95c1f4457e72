using UnityEngine;

/// <summary>
/// Fade-away jump shot; plays once, sends the shot on the "hide" animation event and then hands
/// control back to neutral.
/// </summary>
public class PlayerFadeAway : State<BasketPlayer>
{
    /// <summary>
    /// Single shared instance, so per-entry fields such as the animation state are overwritten each
    /// time any player enters.
    /// </summary>
    private static readonly PlayerFadeAway m_instance = new PlayerFadeAway();

    /// <value>The instance.</value>
    public static PlayerFadeAway instance
    {
        get
        {
            return m_instance;
        }
    }
    
    /// <summary>
    /// The animation state.
    /// </summary>
    protected AnimationState m_anmState;

    /// <summary>
    /// Gets a value indicating whether this <see cref="PlayerFadeAway"/> net override.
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
    /// Gets a value indicating whether this <see cref="PlayerFadeAway"/> changeable.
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
    /// Enter the specified _player.
    /// </summary>
    /// <param name="_player">Player.</param>
    public override void Enter(BasketPlayer _player)
    {
        _player.moveMode = false;
        // The returned state is polled in Execute; its disabling marks the end of the move.
        m_anmState = _player.Play("TiroMediaVuelta",false);
        m_anmState.wrapMode = WrapMode.Once;
        // Only the locally driven player reports the shot; a net player is replayed from the
        // message, so sending again would echo it.
        if(!_player.net)CNetwork.getMessage<CMSGARBShot>().sendData(_player.id, 0, 1);
    }

    /// <summary>
    /// The given _player. 
    /// </summary>
    /// <param name="_player">Player.</param>
    public override void Execute(BasketPlayer _player)
    {
        _player.lookAt(_player.team.attackBasket.position, false, true);
        if (!m_anmState.enabled) _player.stateMachine.endState(PlayerControlNeutro.instance);
    }

    public override void OnEvent(BasketPlayer _player, string _event)
    {
        // The ball leaves the hand only on the "hide" event, and only if the player still holds
        // it.
        if (_event == "hide")
        {
            if (_player.haveBall)
            {
                BasketCourt.ball.doShot(_player.ballPosition, _player.team.attackBasket, CMSGARBShot.useBoard);
                // Both teams switch to rebound locally only when the rival is not networked;
                // otherwise the rival waits for the server.
                BasketTeam.me.stateMachine.changeState(TeamRebound.instance);

                // esperar a confirmacion del server antes de pasar al rival
                if (!BasketTeam.you.net) BasketTeam.you.stateMachine.changeState(TeamRebound.instance);
            }
        }
    }
}
