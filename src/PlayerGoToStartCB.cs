using UnityEngine;
using Contexts;

/// <summary>
/// Ir a fuera de la cancha y esperar.
/// </summary>
[NetState(PlayerStates.GoToStartCB)]
public class PlayerGoToStartCB : State<BasketPlayer>
{
    private static readonly PlayerGoToStartCB m_instance = new PlayerGoToStartCB();

    /// <value>The instance.</value>
    public static PlayerGoToStartCB instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerGoToStartCB"/> net override.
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
	/// Enter the specified player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player )
	{
        _player.moveMode = true;
		// Collisions off so the player can leave the court; restored in Exit.
		_player.allowCollisions = false;//To avoid getting locked out of bounds
		// After 2 s OnTimeout teleports the player to the throw-in spot.
		_player.stateMachine.timeout = 2;
		_player.target 		= MatchManager.instance.outPosition;
        _player.team.onControl   = _player;
    }
   
    /// <summary>
    /// Execute the specified player.
    /// </summary>
    /// <param name="player">Player.</param>
    public override void Execute(BasketPlayer player)
    {
        OnMove(player);
    }
    
    /// <summary>
    /// Ons the move.
    /// </summary>
    /// <returns>The move.</returns>
    /// <param name="player">Player.</param>
    private void OnMove( BasketPlayer _player )
    {
        if( !_player.atTarget )
        {
			_player.Play( "Trote", false );
        }
        else
        {
            _player.lookAt(_player.team.attackBasket.position, true);
            _player.Play( "Idle", false );
        }
    }

    public override void OnTimeout(BasketPlayer _player)
    {
        _player.position = MatchManager.instance.outPosition;
        // Entered with the second argument 1 once the position is snapped.
        _player.stateMachine.changeState(PlayerWaitToRestart.instance, 1);
    }

	public override void Exit(BasketPlayer _player)
	{
		_player.allowCollisions = true;
	}

}
