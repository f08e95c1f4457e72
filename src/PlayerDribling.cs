using UnityEngine;

/// <summary>
/// Intento de regate sobre m_feinted: a feint while the server decides. Its answer starts the
/// dribble (PlayerDriblingDo) and the rival's stumble (PlayerDribled); with no answer in 1 s the
/// carrier goes on.
/// </summary>
public class PlayerDribling : State<BasketPlayer>
{
	private static readonly PlayerDribling m_instance = new PlayerDribling();

	public static PlayerDribling instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	/// <summary>
	/// The rival to dribble past; set before entering.
	/// </summary>
	public BasketPlayer m_feinted;

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		_player.lookAt(m_feinted.position, true);
		_player.Play("Finta", false);
		_player.stateMachine.timeout = 1;
		// Offline the answer comes at once, from inside this call.
		if (!_player.net) CNetwork.getMessage<CMSGARBDribling>().sendData(_player.id, m_feinted.id);
	}

	public override void OnTimeout(BasketPlayer _player)
	{
		_player.stateMachine.endState(PlayerControlNeutro.instance);
	}
}
