using UnityEngine;

/// <summary>
/// Defensa, robo.
/// </summary>
public class PlayerStealDo : State<BasketPlayer>
{
    private static readonly PlayerStealDo m_instance = new PlayerStealDo();

    /// <value>The instance.</value>
    public static PlayerStealDo instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerStealDo"/> net override.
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
	/// Gets a value indicating whether this player.
	/// </summary>
	/// <value>The changeable.</value>
	public override changeableMode changeable{get{return changeableMode.forzado;}}
    
	protected AnimationState m_animState;
	protected bool m_waitSteal;
	protected BasketPlayer m_stealed;

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="_stealed">Stealed.</param>
	public PlayerStealDo setData( byte _stealed )
	{
		m_stealed = MatchManager.instance.getPlayerByID(_stealed);
		return this;
	}

	/// <summary>
	/// Enter the specified player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player ) 
    {
        _player.moveMode            = true;
        
		m_animState = _player.Play( "DefRobo", false );
		if( m_stealed != null ){
            // Victim is pushed into the stolen state with the second argument 2.
            m_stealed.stateMachine.changeState( PlayerStealed.instance, 2 );
		}
        m_waitSteal = true;
	}

	/// <summary>
	/// Execute the specified player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Execute( BasketPlayer _player )
	{
		if( !m_animState.enabled ){
			_player.stateMachine.endState( PlayerControlNeutro.instance );
		}else{
			// Effect point at frame 6 of a 25 frames-per-second clip, 0.24 s.
			if(m_animState.time > 6f/25f && m_waitSteal){ //frame de inicio de efecto
                m_waitSteal   = false;
                // Only the controlled player moves on to the chase; others run the clip to the
                // end.
                if( _player.onControl) _player.stateMachine.endState( PlayerStealEnd.instance, 2 );
			}
		}
	}

}
