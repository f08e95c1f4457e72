using UnityEngine;
using Contexts;

/// <summary>
/// Ir Ala posicion de reception en el saque de banda
/// </summary>
[NetState(PlayerStates.MoveToReceptionPosition)]
public class PlayerMoveToReceptionPosition : State<BasketPlayer>
{
    private static readonly PlayerMoveToReceptionPosition m_instance = new PlayerMoveToReceptionPosition();

    /// <value>The instance.</value>
    public static PlayerMoveToReceptionPosition instance
    {
        get
        {
            return m_instance;
        }
    }

	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerMoveToReceptionPosition"/> net override.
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

	private Vector3 pos;

	/// <summary>
	/// Enter the specified _player.
	/// </summary> 
	/// <param name="_player">Player.</param>
	public override void Enter(BasketPlayer _player)
	{
		MyDebug.LogError(">>> Entra en PlayerMoveToReceptionPosition " + _player);
        _player.moveMode = true;
        _player.team.targetPlayer = _player;
        // Receiving spot is 6 units from the out position toward the attacked basket.
        _player.target = pos = MatchManager.instance.outPosition + (_player.team.attackBasket.position2D - MatchManager.instance.outPosition).normalized*6f;
		_player.allowCollisions = false;
	}

    public override void Execute( BasketPlayer _player )
    {
        OnMove(_player);
    }

    private void OnMove( BasketPlayer _player )
    {
        if( !_player.atTarget )
        {
			_player.Play( "Trote", false );
        }
        else
        {
            _player.lookAt(MatchManager.instance.outPosition,true);
            _player.Play( "Idle", false );

            // The receiver waits until the team's controlled inbounder is ready to restart.
            if (_player.team.onControl.stateMachine.current == PlayerWaitToRestartCB.instance)
            {
            	_player.stateMachine.endState(PlayerWaitToReceptionPosition.instance);
            }
        }
    }

	public override void Exit(BasketPlayer _player)
    {
		MyDebug.LogError(">>> sale de PlayerMoveToReceptionPosition a " + _player.stateMachine.current);
        if (!_player.atTarget)
        {
            // A receiver still walking when the state ends is snapped to the spot.
            _player.position = pos;
        }
        _player.allowCollisions = true;
    }

}
