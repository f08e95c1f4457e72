using UnityEngine;

/// <summary>
/// Control neutro: the player has just finished an action. During live play it sends him to his
/// next job (the ball carrier to attack, the others to their positions or to defend); the human's
/// player walks with the controls meanwhile and goes for a loose ball near him.
/// </summary>
[NetState(PlayerStates.ControlNeutro)]
public class PlayerControlNeutro : State<BasketPlayer>
{
	private static readonly PlayerControlNeutro m_instance = new PlayerControlNeutro();

	public static PlayerControlNeutro instance
	{
		get { return m_instance; }
	}

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = true;
		if (!_player.net) _player.stop();
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!_player.net)
		{
			if (MatchManager.instance.stateMachine.current == MatchPlay.instance)
			{
				bool attacking = MatchManager.instance.attackingTeam == _player.team;
				if (_player.haveBall)
				{
					if (!_player.cpu) _player.stateMachine.endState(PlayerControlAttackCB.instance);
					else if (_player.mySide) _player.stateMachine.endState(CPUAttackingStillOnMySide.instance);
					else _player.stateMachine.endState(CPUPlayerControlAttack.instance);
					return;
				}
				if (_player.cpu || !_player.onControl)
				{
					if (attacking) _player.stateMachine.endState(PlayerMoveToOffensivePosition.instance);
					else _player.stateMachine.endState(PlayerMoveToDefensivePosition.instance);
					return;
				}
				if (!attacking)
				{
					_player.stateMachine.endState(PlayerControlDefend.instance);
					return;
				}
			}
			if (!_player.cpu && _player.onControl && !PlayerPickBallDo.looseBall(_player, 3f) && ControlPlay.m_directions != 0)
				_player.target = _player.position + ControlPlay.move;
		}
		OnMove(_player);
	}

	public static void OnMove(BasketPlayer _player)
	{
		if (!_player.atTarget)
		{
			_player.Play(_player.team.running ? "Correr" : "Trote", false);
		}
		else
		{
			_player.lookAt(BasketCourt.ball.position);
			_player.Play("Idle", false);
		}
	}
}
