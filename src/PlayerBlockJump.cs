using UnityEngine;

/// <summary>
/// Salto para taponar: the defender jumps at the rival carrier. Entered to send, the local player
/// within 2.5 units of him asks the server, whose answer is a block (PlayerBlockJumpDo) or this
/// jump alone, replayed without sending.
/// </summary>
public class PlayerBlockJump : State<BasketPlayer>
{
	private static readonly PlayerBlockJump m_instance = new PlayerBlockJump();

	public static PlayerBlockJump instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override changeableMode changeable { get { return changeableMode.forzado; } }

	private bool m_send;
	private AnimationState m_animState;

	public PlayerBlockJump sendMessage(bool _send)
	{
		m_send = _send;
		return this;
	}

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		m_animState = _player.Play("Tapon", false);
		m_animState.time = 0f;
		BasketPlayer owner = BasketCourt.ball.owner;
		if (owner != null) _player.lookAt(owner.position, true);
		// Offline the answer comes at once, from inside this call.
		if (m_send && !_player.net && owner != null && owner.team != _player.team && (owner.position - _player.position).sqrMagnitude < 2.5f * 2.5f)
			CNetwork.getMessage<CMSGARBBlockJump>().sendData(_player.id, BasketCourt.ball.position);
		m_send = false;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!m_animState.enabled) _player.stateMachine.endState(PlayerControlNeutro.instance);
	}
}
