using UnityEngine;

/// <summary>
/// Mate: the carrier dunks into the basket he attacks. The ball is released on the clip's "hide"
/// event, if he still has it.
/// </summary>
[NetState(PlayerStates.Dunk)]
public class PlayerDunk : State<BasketPlayer>
{
	private static readonly PlayerDunk m_instance = new PlayerDunk();

	public static PlayerDunk instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override bool positionOverride { get { return true; } }

	public override changeableMode changeable { get { return changeableMode.forzado; } }

	private AnimationState m_animState;

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.allowCollisions = false;
		_player.lookAt(_player.team.attackBasket.position, true);
		_player.setAdjustTarget(_player.team.attackBasket.position);
		m_animState = _player.Play("Mate", false);
		m_animState.time = 0f;
		// Shot type 3 after the close lay-up (1) and the stepping one (2).
		if (!_player.net) CNetwork.getMessage<CMSGARBNearShot>().sendData(_player.id, 3);
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!m_animState.enabled) _player.stateMachine.endState(PlayerControlNeutro.instance);
	}

	public override void Exit(BasketPlayer _player)
	{
		_player.allowCollisions = true;
	}

	public override void OnEvent(BasketPlayer _player, string _event)
	{
		if (_event == "hide" && _player.haveBall)
			BasketCourt.ball.doShot(_player.ballPosition, _player.team.attackBasket, false);
	}
}
