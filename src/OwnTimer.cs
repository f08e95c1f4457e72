using UnityEngine;

/// <summary>
/// A stopwatch on real time: realtimeSinceStartup holds the seconds from StartTimer (or the last
/// ResetTimer) to the last UpdateTimer.
/// </summary>
public class OwnTimer
{
	private float m_start = 0;
	private float m_realtimeSinceStartup = 0;

	public float realtimeSinceStartup { get { return m_realtimeSinceStartup; } }

	public void StartTimer()
	{
		m_start = Time.realtimeSinceStartup;
		m_realtimeSinceStartup = 0;
	}

	public void UpdateTimer()
	{
		m_realtimeSinceStartup = Time.realtimeSinceStartup - m_start;
	}

	public void ResetTimer()
	{
		StartTimer();
	}
}
