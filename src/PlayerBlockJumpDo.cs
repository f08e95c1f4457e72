using UnityEngine;

/// <summary>
/// Tapón: the block the server granted. The ball leaves its carrier from the answer's position
/// with its speed, and is a blocked ball until someone picks it up.
/// </summary>
public class PlayerBlockJumpDo : State<BasketPlayer>
{
	private static readonly PlayerBlockJumpDo m_instance = new PlayerBlockJumpDo();

	public static PlayerBlockJumpDo instance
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
		m_animState = _player.Play("Tapon", false);
		if (BasketCourt.ball.owner != null)
		{
			CMSGARBBlockJump answer = CNetwork.getMessage<CMSGARBBlockJump>();
			BasketCourt.ball.doHit(answer.m_ballPos, answer.m_ballSpeed);
			BasketCourt.ball.owner = null;
			BasketCourt.ball.stateMachine.changeState(BallBlock.instance);
		}
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!m_animState.enabled) _player.stateMachine.endState(PlayerControlNeutro.instance);
	}
}
