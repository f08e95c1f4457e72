using UnityEngine;
using Contexts;

/// <summary>
/// Ir Ala posicion de reception en el saque de banda
/// </summary>
[NetState(PlayerStates.WaitToReceptionPosition)]
public class PlayerWaitToReceptionPosition : State<BasketPlayer>
{
    private static readonly PlayerWaitToReceptionPosition m_instance = new PlayerWaitToReceptionPosition();

    /// <value>The instance.</value>
    public static PlayerWaitToReceptionPosition instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerWaitToReceptionPosition"/> net override.
	/// </summary>
	/// <value><c>true</c> if net override; otherwise, <c>false</c>.</value>
	public override bool netOverride
	{
		get
		{
			return true;
		}
	}

	private AnimationState m_animState;

	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter(BasketPlayer _player)
	{
        _player.moveMode = true;
		_player.team.onControl = _player;
		m_animState = _player.Play("IdlePasamela", false);
	}

	/// <summary>
	/// Execute the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Execute( BasketPlayer _player )
	{
		if (m_animState != null) // mientras dura la animación IdlePasamela
		{
			// The opening clip runs until it ends or any direction input, then free movement
			// begins.
			if (!m_animState.enabled || ControlPlay.m_directions != 0) m_animState = null;
		}
		else // cuando se permite el movimiento
		{
			// Only the local human steers; CPU and net players keep their target set elsewhere.
			if( !_player.cpu && !_player.net ) _player.target = _player.position + ControlPlay.move;
			OnMove( _player );
		}
	}

    /// <summary>
    /// Exit the specified player.
    /// </summary>
    /// <param name="_player">Player.</param>
    public override void Exit(BasketPlayer _player)
	{
		MyDebug.LogError(">>> sale de PlayerWaitToReceptionPosition a " + _player.stateMachine.current);
	}

	/// <summary>
	/// Ons the move.
	/// </summary>
	/// <param name="_player">Player.</param>
	protected virtual void OnMove( BasketPlayer _player )
	{
		if( !_player.atTarget )
		{
			if( _player.team.running ) _player.Play("Correr", false);
			else _player.Play("Trote", false);
		}
		else
		{
			_player.Play("Idle", false);
		}
	}
}
