/*
 * BasketBall state shared as one instance, with no overrides.
 */
using UnityEngine;

public class BallFoul : State<BasketBall>
{
    private static BallFoul m_instance = new BallFoul();
    public static BallFoul instance
    {
        get { return BallFoul.m_instance; }
    }
}
