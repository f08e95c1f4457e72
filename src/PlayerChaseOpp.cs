using UnityEngine;

/// <summary>
/// Persigue al rival: after a failed steal the CPU defender runs after the carrier (or his mark)
/// for 1.5 s, going for the ball if it is loose, then goes back to defending.
/// </summary>
[NetState(PlayerStates.ChaseOpp)]
public class PlayerChaseOpp : State<BasketPlayer>
{
	private static readonly PlayerChaseOpp m_instance = new PlayerChaseOpp();

	public static PlayerChaseOpp instance
	{
		get { return m_instance; }
	}

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = true;
		if (!_player.net) _player.stateMachine.timeout = 1.5f;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!_player.net)
		{
			if (_player.haveBall || MatchManager.instance.attackingTeam == _player.team)
			{
				_player.stateMachine.endState(PlayerControlNeutro.instance);
				return;
			}
			BasketPlayer chased = BasketCourt.ball.owner != null ? BasketCourt.ball.owner : _player.cover;
			if (!PlayerPickBallDo.looseBall(_player, 100f) && chased != null) _player.target = chased.position;
		}
		if (!_player.atTarget) _player.Play("Correr", false);
		else _player.Play("Idle", false);
	}

	public override void OnTimeout(BasketPlayer _player)
	{
		_player.stateMachine.endState(PlayerMoveToDefensivePosition.instance);
	}
}
