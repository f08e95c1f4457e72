using UnityEngine;

/// <summary>
/// Tiro en suspensión del tutorial: timed as in the match, but whether it goes in is the
/// tutorial's: a forced basket, else the chance set by the step.
/// </summary>
[NetState(PlayerStates.None)]
public class PlayerShotJumpTutorial : PlayerShotJump
{
	private static readonly PlayerShotJumpTutorial m_instance = new PlayerShotJumpTutorial();

	public new static PlayerShotJumpTutorial instance
	{
		get { return m_instance; }
	}

	private float m_probability;
	private bool m_forceScored;

	/// <summary>
	/// Percentage of the next shots that go in.
	/// </summary>
	public void ScoreWithForcedProbability(float _percent)
	{
		m_probability = _percent;
	}

	/// <summary>
	/// The next shot goes in (or follows the percentage again, with false).
	/// </summary>
	public void ForceBallScored(bool _scored)
	{
		m_forceScored = _scored;
	}

	public override void Execute(BasketPlayer _player)
	{
		base.Execute(_player);
		// The shot has just been sent: the basket is told whether to take the ball.
		if (_player.stateMachine.current == PlayerShot.instance)
		{
			bool scored = m_forceScored || Random.value * 100f < m_probability;
			m_forceScored = false;
			_player.team.attackBasket.setTap(!scored);
			CMSGARBShot.m_puntos = (byte)(scored ? 2 : 0);
		}
	}
}
