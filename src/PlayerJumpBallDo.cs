using UnityEngine;



/// <summary>
/// Jugador hace toque de inicio
/// </summary>
public class PlayerJumpBallDo : State<BasketPlayer>
{
    private static readonly PlayerJumpBallDo m_instance = new PlayerJumpBallDo();

    /// <value>The instance.</value>
    public static PlayerJumpBallDo instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerJumpBallDo"/> net override.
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
	/// The animation state.
	/// </summary>
	private AnimationState m_animState;
	private bool m_waitShot;
    
    private BasketPlayer m_receiver;

	/// <summary>
	/// Receiver must be set before entering; Execute dereferences it when the tap happens.
	/// </summary>
	public PlayerJumpBallDo setValues(BasketPlayer _receiver)
	{
        m_receiver = _receiver;
		return this;
	}

	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player )
	{
		m_waitShot = true;
        _player.moveMode = false;
        m_animState = _player.Play("SaltoInicialSalto", false);
		m_animState.speed = 1f;
        _player.setAdjustTarget(BasketCourt.ball.position);
	}

	/// <summary>
	/// Execute the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Execute( BasketPlayer _player )
	{
		if( !m_animState.enabled )
		{
			_player.stateMachine.endState( PlayerMoveToOffensivePosition.instance );
		}
		else
		{
			// Ball is tapped once, 0.4 s into the jump; the flag prevents repeats.
			if(m_animState.time > 0.4f && m_waitShot)
			{
                m_waitShot = false;
                
                // Pass targets a point 1.27 up and 1 ahead in the receiver's local space.
                BasketCourt.ball.doPass(BasketCourt.ball.transform.position, m_receiver.transform.TransformPoint(0, 1.27f, 1));  
                m_receiver.stateMachine.changeState(PlayerWaitBall.instance.setValue("RecepcionAlta"), 1);
                // Cleared so a stale receiver is not reused by a later entry.
                m_receiver = null;
            }
		}
	}
}
