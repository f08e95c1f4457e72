using UnityEngine;



/// <summary>
/// Lay-up picked from distance and side relative to the attacking basket.
/// </summary>
[NetState(PlayerStates.LayUp)]
public class PlayerLayUp : State<BasketPlayer>
{
    private static readonly PlayerLayUp m_instance = new PlayerLayUp();

    /// <value>The instance.</value>
    public static PlayerLayUp instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerLayUp"/> net override.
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

	/// <summary>
	/// Gets a value indicating whether this player.
	/// </summary>
	/// <value>A value indicating whether this player.</value>
	public override bool positionOverride
	{
		get
		{
			return true;
		}
	}
	
	protected AnimationState m_anmState;

    /// <summary>
    /// Shared between players through the single instance; set on every Enter before sending.
    /// </summary>
    private byte value;

	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player )
	{
		_player.moveMode = false;
		// Collisions stay off for the whole move and are restored in Exit.
		_player.allowCollisions = false;
		string  animation;
		float side  = _player.team.attackBasket.getSide( _player.position );
		float sqDist = _player.team.attackBasket.getSQDistance( _player.position );

		// Close case: within 1.5 on X and 3 units overall (squared 9). Under 1.5 units (squared
		// 2.25) gives the under-basket shot.
		if( _player.team.attackBasket.getXDistance( _player.position ) < 1.5f && sqDist < 9 ){
            // Facing is forced along the basket's right axis, flipped by team direction, so both
            // ends play mirrored.
            _player.forceDirection(-_player.team.attackBasket.transform.right * _player.team.direction);
			if( sqDist < 1.5f*1.5f )
			     animation = "TiroBajoCesta";
			else if( side >= 0)
                animation = "BandejaDer";
			else animation = "BandejaIzq";
            // Value 1 marks the close lay-up, 2 the stepping one; this is what the network message
            // carries.
            value = 1;
		}else{
			_player.lookAt( _player.team.attackBasket.position, true );
			if( side >= 0 )
                animation = "BandejaDerPaso";
			else animation = "BandejaIzqPaso";
            value = 2;
		}
		
		_player.setAdjustTarget(_player.team.attackBasket.position);
		m_anmState = _player.Play(animation, false);
        m_anmState.speed = 1;

        if (!_player.net) CNetwork.getMessage<CMSGARBNearShot>().sendData(_player.id, value); 
	}

	/// <summary>
	/// Execute the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Execute( BasketPlayer _player )
	{
		if( !m_anmState.enabled ){
			_player.stateMachine.endState( PlayerControlNeutro.instance );
		}
	}

	/// <summary>
	/// Exit the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Exit( BasketPlayer _player )
	{
		_player.allowCollisions = true;
	}

	public override void OnEvent( BasketPlayer _player, string _event)
	{
		if( _event == "hide" )
		{
			// No team rebound switch here, unlike the other shots.
			if (_player.haveBall) BasketCourt.ball.doShot(_player.ballPosition, _player.team.attackBasket, false);
		}
	}

}
