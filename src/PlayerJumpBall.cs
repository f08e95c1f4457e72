using UnityEngine;



/// <summary>
/// Jugador hace toque de inicio
/// </summary>
[NetState(PlayerStates.MsgJumpBall)]
public class PlayerJumpBall : State<BasketPlayer>
{
    private static readonly PlayerJumpBall m_instance = new PlayerJumpBall();

    /// <value>The instance.</value>
    public static PlayerJumpBall instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerJumpBall"/> net override.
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
    private byte m_value;
    private AnimationState m_animState;

	/// <summary>
	/// Timing from the wait state: a press between 0.3 and just under 0.7 seconds gives value 1,
	/// anything else 0.
	/// </summary>
	public PlayerJumpBall setTimeValue(float _diff)
	{
		m_value = (_diff >= 0.3f && _diff < 0.7f ? (byte)1 : (byte)0);
		return this;
	}

	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player )
	{
        _player.moveMode = false;
        _player.stop();
        
        m_animState = _player.Play( "SaltoInicialSalto", false );
        _player.setAdjustTarget(BasketCourt.ball.position);
		// Played slower than the attacking jump variant, which uses speed 1.
		m_animState.speed = 0.6f;
        // The receiver is team slot 3 about a quarter of the time, else slot 2; the team needs at
        // least four players.
        BasketPlayer receiver = Random.value > 0.75f? _player.team.players[3] : _player.team.players[2];       
        
		// Only the local side picks and sends the receiver, so both ends agree on one choice.
		if (!_player.net) CNetwork.getMessage<CMSGARBJumpHitBall>().sendData(_player.id, receiver.id, m_value);
	}

	/// <summary>
	/// Execute the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Execute( BasketPlayer _player )
	{
		// Null check covers Execute running before Enter has set the animation.
		if( m_animState!=null && !m_animState.enabled )
			_player.stateMachine.endState( PlayerWait.instance );
	}


	/// <summary>
	/// Exit the specified player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Exit( BasketPlayer _player )
	{
        _player.moveMode = true;
	}

}
