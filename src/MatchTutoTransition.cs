using UnityEngine;

/// <summary>
/// Tutorial: the court's transition between two steps, which then goes on to NextStep.
/// </summary>
public class MatchTutoTransition : State<MatchManager>
{
	private static MatchTutoTransition m_instance = new MatchTutoTransition();
	public static MatchTutoTransition instance { get { return m_instance; } }

	private State<MatchManager> m_nextStep;
	public State<MatchManager> NextStep
	{
		get { return m_nextStep; }
		set { m_nextStep = value; }
	}

	public override void Enter(MatchManager _match)
	{
		BasketCourt.court.showTransition(1, delegate
		{
			_match.stateMachine.changeState(m_nextStep);
		});
	}
}
