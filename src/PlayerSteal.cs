using UnityEngine;

/// <summary>
/// Defensa, inicio de acción de robo.
/// </summary>
public class PlayerSteal : State<BasketPlayer>
{
    private static readonly PlayerSteal m_instance = new PlayerSteal();

    /// <value>The instance.</value>
    public static PlayerSteal instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerSteal"/> net override.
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
    BasketPlayer m_stealed;
	protected AnimationState m_animState;

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="_stealed">Stealed.</param>
	public PlayerSteal setData(byte _stealed)
	{
		// Looks up the victim by network id; a null result falls back to the ball owner in Enter.
		m_stealed = MatchManager.instance.getPlayerByID(_stealed);
		return this;
	}

	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player )
	{
        MyDebug.Log("PlayerSteal::Enter!!" + _player.name);

        _player.moveMode = true;

        m_animState = _player.Play("DefRobo", false);

        // With no ball owner the animation still plays but nothing is sent.
        if (BasketCourt.ball.owner != null)
            {
                if (m_stealed == null) m_stealed = BasketCourt.ball.owner;

                //Solo si el jugador que tenemos cerca tiene la pelota, estamos cerca y si no está en el rebote
                    if (m_stealed.stateMachine.current != PlayerReboundDo.instance && _player.getUAngle(m_stealed.position) < 75f)
                    {
                        // And closer than 3 units.
                        if ((_player.position - m_stealed.position).magnitude < 3f)
                        {
                            _player.lookAt(m_stealed.position, true);
                            // The outcome is decided by the message; this state only sends the
                            // attempt.
                            if (!_player.net) CNetwork.getMessage<CMSGARBSteal>().sendData(_player.id, m_stealed.id, BasketCourt.ball.position);
                        }
                    }

            }

        // Set after the checks so the clip always starts from zero.
        m_animState.time = 0f;
    }

	/// <summary>
	/// Execute the specified player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Execute( BasketPlayer _player )
	{
		if( !m_animState.enabled )
		{
			if(!_player.net)
			{
				// Follow-up depends on control: CPU chases, the controlled player goes neutral,
				// others drop queued states and wait.
				if(_player.cpu) _player.stateMachine.endState( PlayerChaseOpp.instance );
				else if( _player.onControl ) _player.stateMachine.endState( PlayerControlNeutro.instance );
				else{
					_player.stateMachine.flushNext();
					_player.stateMachine.endState(PlayerWait.instance);
				}
			}
			else 
			{
				_player.stateMachine.flushNext();
				_player.stateMachine.endState(PlayerWait.instance);
			}
		}

        // Runs after the end check, so the last frame may also play a locomotion clip.
        if( !_player.atTarget )
        {
			_player.Play("Trote", false);
        }else{
			_player.Play("Idle", false);   
		}
	}

	public override void Exit( BasketPlayer _player )
	{
		// Cleared so the next entry without setData falls back to the current ball owner.
		m_stealed = null;
	}

}
