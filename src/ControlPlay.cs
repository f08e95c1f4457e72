using UnityEngine;

/// <summary>
/// The local player's controls this frame, read from the keys chosen in CInput.
/// actionA and actionB are true while their key is held; m_directions has a bit for each direction
/// held (1 up, 2 down, 4 left, 8 right) and move is the unit step on the court that they give.
/// </summary>
public class ControlPlay
{
	public const int UP = 1, DOWN = 2, LEFT = 4, RIGHT = 8;

	public static bool actionA { get { return CInput.GetKey(CInput.Action.actionA); } }
	public static bool actionB { get { return CInput.GetKey(CInput.Action.actionB); } }

	public static int m_directions
	{
		get
		{
			return (CInput.GetKey(CInput.Action.up) ? UP : 0) | (CInput.GetKey(CInput.Action.down) ? DOWN : 0)
				| (CInput.GetKey(CInput.Action.left) ? LEFT : 0) | (CInput.GetKey(CInput.Action.right) ? RIGHT : 0);
		}
	}

	public static Vector3 move
	{
		get
		{
			int dir = m_directions;
			Vector3 v = new Vector3(((dir & RIGHT) != 0 ? 1 : 0) - ((dir & LEFT) != 0 ? 1 : 0), 0, ((dir & UP) != 0 ? 1 : 0) - ((dir & DOWN) != 0 ? 1 : 0));
			return v.normalized;
		}
	}
}
