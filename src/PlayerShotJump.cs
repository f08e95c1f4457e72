using UnityEngine;


/// <summary>
/// Timed jump shot: releasing the action button inside a frame window sets shot quality.
/// </summary>
[NetState(PlayerStates.ShotJump)]
public class PlayerShotJump : State<BasketPlayer>
{
    private static readonly PlayerShotJump m_instance = new PlayerShotJump();

    /// <value>The instance.</value>
    public static PlayerShotJump instance
    {
        get
        {
            return m_instance;
        }
    }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerShotJump"/> net override.
	/// </summary>
	/// <value><c>true</c> if net override; otherwise, <c>false</c>.</value>
	public override bool netOverride
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="PlayerShotJump"/> critical position.
	/// </summary>
	/// <value><c>true</c> if critical position; otherwise, <c>false</c>.</value>
	public override bool criticalPosition
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this player.
	/// </summary>
	/// <value>A value indicating whether this player.</value>
	public override bool positionOverride
	{
		get
		{
			return true;
		}
	}

	protected bool m_earlyShot;
	protected AnimationState m_animState;
	float m_time;
	/// <summary>
	/// Start time for the next Enter, in seconds; cleared on Enter so a
	/// plain entry begins at 0.
	/// </summary>
	public PlayerShotJump setVar(float _time)
	{
		m_time = _time;
		return this;
	}

	/// <summary>
	/// Enter the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
	public override void Enter( BasketPlayer _player )
	{
		    _player.stop();
		    // Clip time here is in seconds; Execute converts it to frames at 25 per second.
		    m_animState = _player.Play( "SuspensionDobles", false );
		    m_animState.time = m_time;
		    m_earlyShot = false;
		    m_time = 0f;
		    if (!_player.net) CNetwork.getMessage<CMSGARBShotJump>().sendData(_player.id);
            if (_player.cpu)
            {
                //Ajustar el tiro del CPU al nivel del tutorial
                randomFrame = Utils.RandomRangeFloat(11.1f, 20.9f);
            }
	}
    
    protected float randomFrame;

	/// <summary>
	/// Execute the specified _player.
	/// </summary>
	/// <param name="_player">Player.</param>
    public override void Execute(BasketPlayer _player)
    {
            _player.lookAt(_player.team.attackBasket.position, false, true);
            if (!m_animState.enabled) _player.stateMachine.changeState(PlayerWait.instance);
            else
            {
                // 100 is the "no release yet" sentinel; any other value sends the shot this frame.
                float penalty = 100f;
                float good = 11f;
                float great = 21f;
                // Example: time 0.64 s gives frame 16, the window centre.
                float frame = m_animState.time * 25f;

                if (!_player.cpu)
                {
                    if (frame < good)
                    {
                        if (ControlPlay.actionB == false)
                        {
                            // Releasing before frame 11 flags an early shot, which yields the
                            // worst value once the window opens.
                            m_earlyShot = true;
                        }
                    }
                    else if (frame >= good && frame <= great)
                    {
                        if (m_earlyShot) penalty = 1;
                        else if (ControlPlay.actionB == false)
                            penalty = Mathf.Abs((frame - good) / ((great - good) / 2.0f) - 1);
                    }
                    else if (frame > great)
                    {
                        // Holding past frame 21 forces the worst value.
                        penalty = 1;
                    }
                }
                else
                {
                    // A networked CPU never decides here; its shot arrives over the network.
                    if (!_player.net)
                    {
                        if (frame >= randomFrame)
                        {
                            penalty = Mathf.Abs((frame - good) / ((great - good) / 2.0f) - 1);
                        }
                    }
                }

                if (penalty != 100f)
                {
                    // In player-versus-CPU mode the CPU result can be overridden: forced to worst
                    // or best depending on which team the anti-frustration check favours.
                    if (Stats.gameMode == Mode.pve && _player.cpu)
                    {
                        if (Blackboard.instance.AntiFrustration(_player.cover.team, _player.team))
                        {
                            penalty = 1;
                            MyDebug.Log("*** *** ANTIFRUSTRATION CPU WINNING: MODE ON!!");
                        }
                        else if (Blackboard.instance.AntiFrustration(_player.team, _player.cover.team))
                        {
                            penalty = 0;
                            MyDebug.Log("*** *** ANTIFRUSTRATION CPU LOSING: MODE ON!!");
                        }
                    }

                    // The quality value is sent before switching to the release state.
                    if(!_player.net)CNetwork.getMessage<CMSGARBShot>().sendData(_player.id, penalty, 0);
                    _player.stateMachine.changeState(PlayerShot.instance);
                }
            }
    }
}
