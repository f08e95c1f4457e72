using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The court, on the MatchManager's object: its two baskets, the ball, the regions the CPU plays
/// in and the court's sounds. A half court is split into 5x5 regions, numbered from its baseline
/// (0..4) to the half-court line (20..24) and across from negative to positive z.
/// </summary>
public class BasketCourt : MonoBehaviour
{
	public static BasketBall ball;
	public static BasketCourt court;

	// court lines and baskets
	public const float m_halfLength = 14.7f;
	public const float m_halfWidth = 8.08f;
	public const float m_basketX = 13.05f;
	public const float m_rimHeight = 3.05f;

	public static int[] pointguard_regions = new int[] { 16, 17, 18 };
	public static int[] two_pointer_long = new int[] { 11, 12, 13 };
	public static int[] three_pointer_lat = new int[] { 0, 4, 5, 9, 10, 14 };
	public static int[] two_pointer_mid = new int[] { 6, 8, 12 };
	public static int[] lane = new int[] { 2, 7 };
	public static int[] pointguard_afterDribbling = new int[] { 12, 16, 17, 18 };
	public static int[] half_court = new int[] { 20, 21, 22, 23, 24 };
	public static int[] proximity_penetration = new int[] { 1, 2, 3, 7 };
	// regions taken by the players who go to them
	public static List<int> occupiedRegions = new List<int>();

	public delegate void transitionCallback();

	// basket of the half of side 0 (negative x) and of side 1
	private Basket[] m_baskets = new Basket[2];
	private AudioSource m_audio;
	private transitionCallback m_transitionCallback;
	private float m_transitionEnd;

	void Awake()
	{
		court = this;
		occupiedRegions.Clear();
		m_audio = gameObject.AddComponent<AudioSource>();
		for (int i = 0; i < 2; i++)
		{
			GameObject go = new GameObject(i == 0 ? "BasketHome" : "BasketAway");
			go.transform.parent = transform;
			go.transform.position = new Vector3(i == 0 ? -m_basketX : m_basketX, m_rimHeight, 0);
			m_baskets[i] = go.AddComponent<Basket>();
		}
		GameObject b = new GameObject("Ball", typeof(Rigidbody), typeof(SphereCollider));
		(b.collider as SphereCollider).radius = BasketBall.m_radius;
		b.rigidbody.mass = 0.6f;
		b.transform.position = new Vector3(0, BasketBall.m_radius, 0);
		ball = b.AddComponent<BasketBall>();
	}

	void OnDestroy()
	{
		if (ball) Destroy(ball.gameObject);
		if (court == this) court = null;
	}

	void Update()
	{
		if (m_transitionCallback != null && Time.realtimeSinceStartup >= m_transitionEnd)
		{
			transitionCallback cb = m_transitionCallback;
			m_transitionCallback = null;
			cb();
		}
	}

	/// <summary>
	/// Basket at the end of the half of the given side.
	/// </summary>
	public Basket getBasket(int _side)
	{
		return m_baskets[_side];
	}

	/// <summary>
	/// Region of a point within its own half.
	/// </summary>
	public int getRegionID(Vector3 _pos)
	{
		float d = Mathf.Clamp(m_halfLength - Mathf.Abs(_pos.x), 0, m_halfLength - 0.01f);
		float w = Mathf.Clamp(_pos.z + m_halfWidth, 0, m_halfWidth * 2 - 0.01f);
		return (int)(d / (m_halfLength / 5)) * 5 + (int)(w / (m_halfWidth * 2 / 5));
	}

	/// <summary>
	/// Centre of a region in the half of a side (0 negative x, 1 positive x).
	/// </summary>
	public Vector3 getRegionCenter(int _region, int _side)
	{
		float d = (_region / 5 + 0.5f) * m_halfLength / 5;
		float w = (_region % 5 + 0.5f) * m_halfWidth * 2 / 5;
		return new Vector3((m_halfLength - d) * (_side == 0 ? -1 : 1), 0, w - m_halfWidth);
	}

	/// <summary>
	/// Plays a screen transition and calls back when it is over.
	/// </summary>
	public void showTransition(int _type, transitionCallback _callback)
	{
		m_transitionEnd = Time.realtimeSinceStartup + _type;
		m_transitionCallback = _callback;
	}

	internal void playSound(string _name)
	{
		m_audio.PlayOneShot(Resources.Load("Sounds/" + _name, typeof(AudioClip)) as AudioClip);
	}

	public void beep() { playSound("beep"); }
	public void buzzer() { playSound("buzzer"); }
	public void horn() { playSound("horn"); }
	public void silbato() { playSound("silbato"); }
	public void playChestBall() { playSound("chestball"); }
}
