using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// Release of the jump shot; entered from PlayerShotJump once the timing value is sent.
/// </summary>
[NetState(PlayerStates.Shot)]
public class PlayerShot : State<BasketPlayer>
{
    private static readonly PlayerShot m_instance = new PlayerShot();

    /// <value>The instance.</value>
    public static PlayerShot instance
    {
        get
        {
            return m_instance;
        }
    }
    
    AnimationState m_animState;
	private static Dictionary<string, int> cp;

	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerShot"/> net override.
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
	/// Gets a value indicating whether this <see cref="PlayerShot"/> critical position.
	/// </summary>
	/// <value><c>true</c> if critical position; otherwise, <c>false</c>.</value>
	public override bool criticalPosition
	{
		get
		{
			return true;
		}
	}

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
	
	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player )
	{
		_player.lookAt( _player.team.attackBasket.position, true );
		// Stops the player before the throw so the release point stays put.
		_player.stop();
		m_animState = _player.Play( "Tiro", false );
		m_animState.time = 0f;
	}

	/// <summary>
	/// Execute the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Execute( BasketPlayer _player )
	{
		if( m_animState.enabled == false )
			_player.stateMachine.changeState( PlayerControlNeutro.instance );
	}

	/// <summary>
	/// Exit the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Exit( BasketPlayer _player )
	{
	}

	public override void OnEvent( BasketPlayer _player, string _event)
	{
		switch(_event)
		{
		// Animation event that switches to the follow-through clip.
		case "xpecial":
			_player.Play( "TiroFin", false );
			break;
		case "hide":
			if (_player.haveBall)
			{
				BasketCourt.ball.doShot(_player.ballPosition, _player.team.attackBasket, false);
				// Mirror of the other shots: the rival moves to rebound here only when it is not
				// networked.
				BasketTeam.me.stateMachine.changeState(TeamRebound.instance);
				// esperar a confirmacion del server antes de pasar al rival
				if (!BasketTeam.you.net) BasketTeam.you.stateMachine.changeState(TeamRebound.instance);
			}
			break;
		}
	}
}
