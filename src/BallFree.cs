/*
 * Free-ball state, shared as one instance: each Execute calls testLost on the ball, and Enter and
 * Exit do nothing.
 */
using UnityEngine;

public class BallFree : State<BasketBall>
{
    private static BallFree m_instance = new BallFree();
    public static BallFree instance
    {
        get { return BallFree.m_instance; }
    }

    public override void Enter(BasketBall _ball)
    {
    }

    public override void Execute(BasketBall _ball)
    {
        _ball.testLost();
    }

    public override void Exit(BasketBall _ball)
    {
    }
}
