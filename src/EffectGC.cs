using UnityEngine;

/// <summary>
/// A card or talent effect shown in the match: it stays on its target (a player, the ball or the
/// court) for its time, then goes.
/// </summary>
public class EffectGC : MonoBehaviour
{
	public enum type { court }

	private float m_time;

	public float time { get { return m_time; } set { m_time = value; } }

	private void Update() {
		m_time -= Time.deltaTime;
		if (m_time <= 0)
			Destroy(gameObject);
	}
}
