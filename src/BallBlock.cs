/*
 * State for a blocked BasketBall, shared as one instance: each Execute calls testLost on the ball,
 * and Enter and Exit do nothing.
 */
using UnityEngine;

public class BallBlock : State<BasketBall> {
    private static BallBlock m_instance = new BallBlock();
    public static BallBlock instance
    {
        get { return BallBlock.m_instance; }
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
