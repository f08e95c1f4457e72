using UnityEngine;

/// <summary>
/// Comienzo de toque de estado. mira a la pelota.
/// </summary>
public class PlayerGoJumpBall : State<BasketPlayer>
{
    /// <summary>
    /// Only declares network override; behaviour comes from the base state.
    /// </summary>
    private static readonly PlayerGoJumpBall m_instance = new PlayerGoJumpBall();

    /// <value>The instance.</value>
    public static PlayerGoJumpBall instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerGoJumpBall"/> net override.
	/// </summary>
	/// <value><c>true</c> if net override; otherwise, <c>false</c>.</value>
	public override bool netOverride
	{
		get
		{
			return true;
		}
	}
}
