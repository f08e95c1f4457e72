using UnityEngine;

/// <summary>
/// Enganchado (tutorial): with parameter 1 the carrier is held up by the rival in front of him and
/// can only push him off with A; with 0 (after the push) he is free and plays as in the
/// tutorial's ball control.
/// </summary>
[NetState(PlayerStates.None)]
public class PlayerControlHookedCBTutorial : PlayerControlAttackCBTutorial
{
	private static readonly PlayerControlHookedCBTutorial m_instance = new PlayerControlHookedCBTutorial();

	public new static PlayerControlHookedCBTutorial instance
	{
		get { return m_instance; }
	}

	private int m_param;

	public override int getParam(BasketPlayer _player)
	{
		return m_param;
	}

	public override State<BasketPlayer> setParam(BasketPlayer _player, int _param)
	{
		m_param = _param;
		return this;
	}

	public override void Enter(BasketPlayer _player)
	{
		base.Enter(_player);
		if (m_param == 0) return;
		_player.moveMode = false;
		_player.stop();
	}

	public override void Execute(BasketPlayer _player)
	{
		if (m_param == 0)
		{
			base.Execute(_player);
			return;
		}
		BasketPlayer rival = closeRival(_player);
		if (rival != null) _player.lookAt(rival.position);
		_player.Play("IdleCB", false);
		if (m_waitRelease) m_waitRelease = ControlPlay.actionA || ControlPlay.actionB;
		else if (ControlPlay.actionA) _player.stateMachine.changeState(PlayerPushHookedCBTutorial.instance);
	}
}
