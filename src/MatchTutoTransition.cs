using UnityEngine;

/// <summary>
/// Tutorial: the court's transition between two steps, with the panel hidden, which then goes on
/// to NextStep.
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
		MatchTutoStepOne.tuto.showContenedorInferior(false, false, false);
		BasketCourt.court.showTransition(1, delegate
		{
			MatchTutoStepOne.tuto.showContenedorInferior(true, false, false);
			_match.stateMachine.changeState(m_nextStep);
		});
	}
}
