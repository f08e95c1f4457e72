using UnityEngine;

/// <summary>
/// Shot preparation; when its animation ends it chains into the jump shot starting 0.36 into the
/// clip.
/// </summary>
[NetState(PlayerStates.PreShot)]
public class PlayerPreShot : State<BasketPlayer>
{
    private static readonly PlayerPreShot m_instance = new PlayerPreShot();

    /// <value>The instance.</value>
    public static PlayerPreShot instance
    {
        get
        {
            return m_instance;
        }
    }

	private AnimationState m_animState;

	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerPreShot"/> net override.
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
	/// Gets a value indicating whether this <see cref="PlayerPreShot"/> critical position.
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
	/// Enter the specified player.
	/// </summary>
	/// <param name="player">Player.</param>
	public override void Enter( BasketPlayer player )
	{	
		player.moveMode = false;
		// Flattened to the ground plane so the side test ignores height.
		Vector3 direccion  = player.team.attackBasket.position - player.position;
		direccion.y = 0;
		direccion.Normalize();
		// Horizontal dot with the right vector: at or above zero means the basket is to the right.
		float side    = player.transform.right.x*direccion.x + player.transform.right.z*direccion.z;
		if (side>=0)  m_animState = player.Play( "AntelacionTiroDer", false );
		else               m_animState = player.Play( "AntelacionTiroIzq", false );
		// Reset to 0 so a clip reused from an earlier play restarts from the start.
		m_animState.time = 0f;
	}

	/// <summary>
	/// Execute the specified player.
	/// </summary>
	/// <param name="player">Player.</param>
	public override void Execute( BasketPlayer player )
	{
		player.lookAt( player.team.attackBasket.position, false, true );
		if( !m_animState.enabled )
			player.stateMachine.changeState( PlayerShotJump.instance.setVar(0.36f) );
	}

}
