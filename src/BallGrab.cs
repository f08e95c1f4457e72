/*
 * Held-ball state, shared as one instance: it turns gravity off on the ball's rigidbody on Enter
 * and back on at Exit, and Execute does nothing.
 */
using UnityEngine;

public class BallGrab : State<BasketBall>
{
    private static BallGrab m_instance = new BallGrab();
    public static BallGrab instance
    {
        get { return BallGrab.m_instance; }
    }

    public override void Enter(BasketBall _ball)
    {
        _ball.rigidbody.useGravity = false;
    }

    public override void Execute(BasketBall _ball)
    {
    }

    public override void Exit(BasketBall _ball)
    {
        _ball.rigidbody.useGravity = true;
    }
}
