using UnityEngine;

/// <summary>
/// One of the two baskets of the court: the rim's centre is the transform's position. The arbiter's
/// answer to a shot sets the tap (the ball will not go in); the ball reads it when it reaches the rim.
/// </summary>
public class Basket : MonoBehaviour
{
	private bool m_tap = true;
	public bool tap
	{
		get { return m_tap; }
	}

	public void setTap(bool _tap)
	{
		m_tap = _tap;
	}

	public Vector3 position
	{
		get { return transform.position; }
	}

	public Vector3 position2D
	{
		get { Vector3 p = transform.position; p.y = 0; return p; }
	}

	// +1 at the basket of positive x, -1 at the other one
	private float sign
	{
		get { return Mathf.Sign(transform.position.x); }
	}

	/// <summary>
	/// Which side of the basket a point is on as seen by a player facing it: positive on his right.
	/// </summary>
	public float getSide(Vector3 _pos)
	{
		return (position.z - _pos.z) * sign;
	}

	public float getSQDistance(Vector3 _pos)
	{
		Vector3 d = position2D - _pos;
		d.y = 0;
		return d.sqrMagnitude;
	}

	public float getXDistance(Vector3 _pos)
	{
		return Mathf.Abs(position.x - _pos.x);
	}

	/// <summary>
	/// Throw-in point behind this basket's baseline, used after a basket and to restart possessions.
	/// </summary>
	public Vector3 scoreThowIn
	{
		get { return new Vector3(sign * (BasketCourt.m_halfLength + 1f), 0, 2.5f); }
	}
}
