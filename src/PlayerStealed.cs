using UnityEngine;
using Contexts;


/// <summary>
/// Me han robado la pelota
/// </summary>
public class PlayerStealed : State<BasketPlayer>
{
    private static readonly PlayerStealed m_instance = new PlayerStealed();

    /// <value>The instance.</value>
    public static PlayerStealed instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerStealed"/> net override.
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

	protected AnimationState m_animState;

	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player )
	{
        _player.moveMode = true;

        // Halved mass lets the victim be pushed; Exit restores 1.
        _player.rigidbody.mass = 0.5f;
        
        m_animState = _player.Play("DefPasoAtras", false);
        m_animState.speed = 0.75f;

        // Target is 4 units behind the player, opposite the heading, so the victim steps backwards.
        _player.target  = _player.position - _player.heading * 4;
	}

	/// <summary>
	/// Execute the specified player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Execute( BasketPlayer _player )
	{
		// The time check also ends the state if the clip would loop past its length.
		if( !m_animState.enabled || m_animState.time >= m_animState.length )
		{
            if (_player.onControl)
            {
                _player.stateMachine.endState(PlayerControlNeutro.instance);
            }
            else
            {
                _player.stateMachine.flushNext();
                _player.stateMachine.endState(PlayerWait.instance);
            }
		}
	}

    public override void Exit(BasketPlayer player)
    {
        player.rigidbody.mass = 1;
    }
}
