using UnityEngine;

/// <summary>
/// The other team has got the ball in play: the possession clock starts again and, on the next
/// frame, play goes on with the roles of the teams swapped.
/// </summary>
public class MatchChangePossession : State<MatchManager>
{
	private static MatchChangePossession m_instance = new MatchChangePossession();
	public static MatchChangePossession instance
	{
		get { return m_instance; }
	}

	public override void Enter(MatchManager _match)
	{
		_match.posesionTime = 15000;
	}

	public override void Execute(MatchManager _match)
	{
		_match.stateMachine.changeState(MatchPlay.instance);
	}
}
