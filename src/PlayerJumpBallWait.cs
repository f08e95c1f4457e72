using UnityEngine;
using Contexts;


/// <summary>
/// Jugador hace toque de inicio
/// </summary>
public class PlayerJumpBallWait : State<BasketPlayer>
{
    private static readonly PlayerJumpBallWait m_instance = new PlayerJumpBallWait();

    /// <value>The instance.</value>
    public static PlayerJumpBallWait instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerJumpBallWait"/> net override.
	/// </summary>
	/// <value><c>true</c> if net override; otherwise, <c>false</c>.</value>
	public override bool netOverride
	{
		get
		{
			return true;
		}
	}

	private float m_timer;

	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player )
	{
		_player.moveMode = false;
		_player.stop();
		// The jumper becomes the team's controlled player while waiting.
		_player.team.onControl = _player;
		_player.Play( "SaltoInicialIdle", false );
		// Real time, so the window is unaffected by time scale.
		m_timer = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Execute the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Execute( BasketPlayer _player )
	{
		// Net players wait for the remote decision instead of reading local input.
		if( _player.net ) return;
		float diff = (Time.realtimeSinceStartup - m_timer);
		// After 0.75 s the jump fires on its own with value 0, since the timing falls outside 0.3
		// to 0.7.
		if (ControlPlay.actionA || ControlPlay.actionB || diff > 0.75f)
			_player.stateMachine.changeState( PlayerJumpBall.instance.setTimeValue(diff) );
	}

	/// <summary>
	/// Exit the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Exit( BasketPlayer _player )
	{
        _player.moveMode = true;
	}
}
