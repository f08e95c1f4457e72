using UnityEngine;

/// <summary>
/// Posición de ataque: a player of the attacking team without the ball goes to the first free
/// court region of his role on the half his team attacks, keeping it marked as occupied while he
/// holds it (or to where he is sent for a rebound), and runs for a loose ball if he is his team's
/// nearest.
/// </summary>
[NetState(PlayerStates.MoveToOffensivePosition)]
public class PlayerMoveToOffensivePosition : State<BasketPlayer>
{
	private static readonly PlayerMoveToOffensivePosition m_instance = new PlayerMoveToOffensivePosition();

	public static PlayerMoveToOffensivePosition instance
	{
		get { return m_instance; }
	}

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = true;
		if (_player.net) return;
		int[] regions;
		switch (_player.role)
		{
			case BasketPlayer.PlayerRole.PointGuard: regions = BasketCourt.pointguard_regions; break;
			case BasketPlayer.PlayerRole.ShootingGuard: regions = BasketCourt.two_pointer_long; break;
			case BasketPlayer.PlayerRole.SmallForward: regions = BasketCourt.three_pointer_lat; break;
			case BasketPlayer.PlayerRole.PowerForward: regions = BasketCourt.two_pointer_mid; break;
			default: regions = BasketCourt.lane; break;
		}
		int region = regions[0];
		foreach (int r in regions)
		{
			if (!BasketCourt.occupiedRegions.Contains(r))
			{
				region = r;
				break;
			}
		}
		BasketCourt.occupiedRegions.Add(region);
		_player.target = _player.destino = BasketCourt.court.getRegionCenter(region, 1 - _player.team.side);
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!_player.net)
		{
			if (_player.haveBall || MatchManager.instance.attackingTeam != _player.team || (!_player.cpu && _player.onControl))
			{
				_player.stateMachine.endState(PlayerControlNeutro.instance);
				return;
			}
			PlayerPickBallDo.looseBall(_player, 100f);
		}
		PlayerControlNeutro.OnMove(_player);
	}

	public override void Exit(BasketPlayer _player)
	{
		if (!_player.net) BasketCourt.occupiedRegions.Remove(BasketCourt.court.getRegionID(_player.destino));
	}
}
