using UnityEngine;
using Contexts;

/// <summary>
/// Esperando la reanudación del juego.
/// </summary>
[NetState(PlayerStates.WaitToRestartCB)]
public class PlayerWaitToRestartCB : State<BasketPlayer>
{
    private static readonly PlayerWaitToRestartCB m_instance = new PlayerWaitToRestartCB();

    /// <value>The instance.</value>
    public static PlayerWaitToRestartCB instance
    {
        get
        {
            return m_instance;
        }
    }

	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerWaitToRestartCB"/> net override.
	/// </summary>
	/// <value><c>true</c> if net override; otherwise, <c>false</c>.</value>
	public override bool netOverride
	{
		get
		{
			return true;
		}
	}

    const float m_maxTime = 5;

	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter(BasketPlayer _player)
	{
		_player.position = _player.target = MatchManager.instance.outPosition;
        _player.moveMode = false;
		// Inbounder owns the ball from entry on.
		BasketCourt.ball.owner  = _player;
		// Auto-pass timer: 1 s for CPU, 5 s for a human; net players get no timer.
		if (!_player.net) _player.stateMachine.timeout = _player.cpu ? 1 : m_maxTime;
        _player.Play("IdleBuscaCBA", false);
    }

	/// <summary>
	/// Execute the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Execute( BasketPlayer _player )
	{
        _player.lookAt(_player.team.onControl.position, true);

        // Human presses A to pass now; otherwise the timeout passes for them.
        if (!_player.cpu && !_player.net && ControlPlay.actionA && OnActionA(_player)) return;
	}

    /// <summary>
    /// Ons the timeout.
    /// </summary>
    /// <param name="_player">Player.</param>
    public override void OnTimeout(BasketPlayer _player)
    {
        OnActionA(_player);
    }

    /// <summary>
    /// Ons the action a.
    /// </summary>
    /// <returns><c>true</c>, if action a was oned, <c>false</c> otherwise.</returns>
    /// <param name="_player">Player.</param>
    private bool OnActionA(BasketPlayer _player)
    {
        // With no chosen receiver the pass goes to the team's controlled player.
        if (_player.team.targetPlayer == null) _player.team.targetPlayer = _player.team.onControl;
        MyDebug.Log("_player.stateMachine.changeState( PlayerMakePass) target [" + _player.team.targetPlayer + "] ");
        _player.stateMachine.changeState(PlayerMakePass.instance.setValues(_player.team.targetPlayer, true));
        // Match moves to throw-in only after the pass is queued.
        MatchManager.instance.stateMachine.changeState(MatchThrowIn.instance);
		return true;
	}
}
