using UnityEngine;

/// <summary>
/// Pase: the passer turns to the receiver, who gets ready to catch it, and lets the ball go 0.3 s
/// into the clip. The local passer tells the server; a failed pass (only known here for a remote
/// passer) goes 2 units wide of the receiver, who loses it.
/// </summary>
public class PlayerMakePass : State<BasketPlayer>
{
	private static readonly PlayerMakePass m_instance = new PlayerMakePass();

	public static PlayerMakePass instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override changeableMode changeable { get { return changeableMode.forzado; } }

	private BasketPlayer m_receiver;
	private bool m_success;
	private bool m_waitPass;
	private AnimationState m_animState;

	public PlayerMakePass setValues(BasketPlayer _receiver, bool _success)
	{
		m_receiver = _receiver;
		m_success = _success;
		return this;
	}

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		_player.lookAt(m_receiver.position, true);
		m_animState = _player.Play("Pase", false);
		m_animState.time = 0f;
		m_waitPass = true;
		if (m_success) m_receiver.stateMachine.changeState(PlayerReceiveBall.instance, 2);
		if (!_player.net) CNetwork.getMessage<CMSGARBPass>().sendData(_player.id, m_receiver.id);
	}

	public override void Execute(BasketPlayer _player)
	{
		if (m_waitPass && (m_animState.time > 0.3f || !m_animState.enabled))
		{
			m_waitPass = false;
			if (!_player.haveBall) return;
			Vector3 to = m_receiver.transform.TransformPoint(0, 1.1f, 0.5f);
			if (!m_success)
			{
				to += m_receiver.transform.right * 2f;
				m_receiver.stateMachine.changeState(PlayerWaitLost.instance, 1);
			}
			BasketCourt.ball.doPass(_player.ballPosition, to);
		}
		if (!m_animState.enabled)
			_player.stateMachine.endState(PlayerControlNeutro.instance);
	}
}
