using UnityEngine;

/// <summary>
/// Se retira: in a break the player walks, through the others, to the spot set as his target and
/// waits there facing the centre of the court.
/// </summary>
[NetState(PlayerStates.GoOut)]
public class PlayerGoOut : State<BasketPlayer>
{
	private static readonly PlayerGoOut m_instance = new PlayerGoOut();

	public static PlayerGoOut instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = true;
		_player.allowCollisions = false;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!_player.atTarget)
		{
			_player.Play("Trote", false);
		}
		else
		{
			_player.lookAt(Vector3.zero);
			_player.Play(_player.haveBall ? "IdleCB" : "Idle", false);
		}
	}

	public override void Exit(BasketPlayer _player)
	{
		_player.allowCollisions = true;
	}
}
