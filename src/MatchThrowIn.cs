using UnityEngine;

/// <summary>
/// The ball has been passed in from out of the court. Play goes on when the arbiter confirms the
/// catch (CMSGARBReceivePass) or a player takes the ball for the other team; a pass nobody
/// has caught after four seconds is live anyway.
/// </summary>
public class MatchThrowIn : State<MatchManager>
{
	private static MatchThrowIn m_instance = new MatchThrowIn();
	public static MatchThrowIn instance
	{
		get { return m_instance; }
	}

	public override void Enter(MatchManager _match)
	{
		_match.stateMachine.timeout = 4;
	}

	public override void OnTimeout(MatchManager _match)
	{
		_match.stateMachine.changeState(MatchPlay.instance);
	}
}
