using UnityEngine;

/// <summary>
/// Ball state while a shot flies to the basket. The upward force the arbiter sent before the ball
/// was released is applied on entry.
/// </summary>
public class BallShot : State<BasketBall>
{
    private static BallShot m_instance = new BallShot();
    public static BallShot instance
    {
        get { return BallShot.m_instance; }
    }

    public override void Enter(BasketBall _ball)
    {
        if (CMSGARBShot.m_staticForceY != 0)
        {
            _ball.rigidbody.AddForce(new Vector3(0f, CMSGARBShot.m_staticForceY, 0f));
            CMSGARBShot.m_staticForceY = 0;
        }
    }

    public override void Execute(BasketBall _ball)
    {
        _ball.checkBasket();
    }
}
