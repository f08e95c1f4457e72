using UnityEngine;

/// <summary>
/// CPU ball carrier still on his own half: he trots to a half-court region on the half he attacks
/// and takes up the attack once he is over the line, on reaching it, or after 5 s.
/// </summary>
public class CPUAttackingStillOnMySide : State<BasketPlayer>
{
	#region Singleton Wizardry
	private static CPUAttackingStillOnMySide m_instance = new CPUAttackingStillOnMySide();
	public static CPUAttackingStillOnMySide instance { get { return m_instance; } }
	#endregion

	public override bool netOverride { get { return true; } }

	public override void Enter(BasketPlayer _player)
	{
		_player.team.onControl = _player;
		BasketCourt.ball.owner = _player;
		_player.moveMode = true;
		int[] regions = BasketCourt.half_court;
		_player.target = _player.destino = BasketCourt.court.getRegionCenter(regions[Random.Range(0, regions.Length)], 1 - _player.team.side);
		_player.lookAt(_player.destino);
		_player.Play("TroteCB");
		_player.stateMachine.timeout = 5;
	}

	public override void Execute(BasketPlayer _player)
	{
		// SHOOT TO AVOID POSSESSION FAULT
		if (MatchManager.instance.CheckShotToAvoidPossessionFault())
		{
			_player.stateMachine.changeState(PlayerShotJump.instance);
			return;
		}

		if (Utils.OnPossessionChange())
		{
			Blackboard.instance.OnEndPossesion();
		}

		if (!_player.mySide || _player.atTarget)
			_player.stateMachine.changeState(CPUPlayerControlAttack.instance);
		else
			_player.Play("TroteCB");
	}

	public override void OnTimeout(BasketPlayer _player)
	{
		_player.stateMachine.changeState(CPUPlayerControlAttack.instance);
	}

	public override void OnCollisionEnter(BasketPlayer _player, BasketPlayer _other)
	{
		if (Utils.DicePonderation(85) && Blackboard.instance.isDribblingAllowed())
		{
			PlayerDribling.instance.m_feinted = _other;
			_player.stateMachine.changeState(PlayerDribling.instance);
			return;
		}
		CPUPlayerDelayCB.instance.Runaway(_player, _other);
	}
}
