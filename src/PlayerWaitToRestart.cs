using UnityEngine;
using Contexts;



/// <summary>
/// El jugador está fuera de la cancha y es dueño de la pelota.
/// </summary> 
public class PlayerWaitToRestart : State<BasketPlayer>
{
    private static readonly PlayerWaitToRestart m_instance = new PlayerWaitToRestart();

    /// <value>The instance.</value>
    public static PlayerWaitToRestart instance
    {
        get
        {
            return m_instance;
        }
    }

   
	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player )
	{
        _player.moveMode = false;
        _player.lookAt(_player.team.attackBasket.position, true);
        _player.Play("Idle", false);
		// Snapped to the out position; target matches so no walking follows.
		_player.position = _player.target = MatchManager.instance.outPosition;
        // Local side tells the rival the player is waiting to restart.
        if (!_player.net) CNetwork.getMessage<CMSGARBWaitToRestart>().sendData(_player.id);
    }


}
