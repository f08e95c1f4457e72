using UnityEngine;

/// <summary>
/// Tiro libre: the shooter throws from where he stands (the throw is told to the server before).
/// The ball leaves on the clip's "hide" event and both teams go for the rebound.
/// </summary>
public class PlayerControlFreeThrowCBShot : State<BasketPlayer>
{
	private static readonly PlayerControlFreeThrowCBShot m_instance = new PlayerControlFreeThrowCBShot();

	public static PlayerControlFreeThrowCBShot instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override changeableMode changeable { get { return changeableMode.forzado; } }

	private AnimationState m_animState;

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		_player.lookAt(_player.team.attackBasket.position, true);
		m_animState = _player.Play("Tiro", false);
		m_animState.time = 0f;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!m_animState.enabled) _player.stateMachine.endState(PlayerControlNeutro.instance);
	}

	public override void OnEvent(BasketPlayer _player, string _event)
	{
		switch (_event)
		{
		case "xpecial":
			_player.Play("TiroFin", false);
			break;
		case "hide":
			if (_player.haveBall)
			{
				BasketCourt.ball.doShot(_player.ballPosition, _player.team.attackBasket, false);
				BasketTeam.me.stateMachine.changeState(TeamRebound.instance);
				if (!BasketTeam.you.net) BasketTeam.you.stateMachine.changeState(TeamRebound.instance);
			}
			break;
		}
	}
}
