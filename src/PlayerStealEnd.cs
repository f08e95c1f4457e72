using UnityEngine;

/// <summary>
/// Robo finalizado.
/// </summary>
public class PlayerStealEnd : State<BasketPlayer>
{
    private static readonly PlayerStealEnd m_instance = new PlayerStealEnd();

    /// <value>The instance.</value>
    public static PlayerStealEnd instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerStealEnd"/> net override.
	/// </summary>
	/// <value><c>true</c> if net override; otherwise, <c>false</c>.</value>
	public override bool netOverride
	{
		get
		{
			return true;
		}
	}
	
	
    protected AnimationState m_anmState;

    /// <summary>
    /// Enter the specified _player.
    /// </summary>
    /// <param name="_player">Player.</param>
    public override void Enter( BasketPlayer _player )
    {
        // Mass doubled while chasing the ball and reset to 1 in Exit.
        _player.rigidbody.mass = 2;
        _player.moveMode = false;
        m_anmState = _player.Play("TrasPelota", false);
	}

    /// <summary>
    /// Execute the specified _player.
    /// </summary>
    /// <param name="_player">Player.</param>
    public override void Execute( BasketPlayer _player )
    {
        if (!m_anmState.enabled)
        {
            if (_player.onControl)
            {
                _player.stateMachine.changeState( PlayerControlNeutro.instance, 1 );
            }
            else
            {
                // Queued states are dropped so the player really ends in waiting.
                _player.stateMachine.flushNext();
                _player.stateMachine.changeState(PlayerWait.instance, 1);

            }
        }
	}

    public override void Exit(BasketPlayer _player)
    {
        _player.rigidbody.mass = 1;
    }

}
