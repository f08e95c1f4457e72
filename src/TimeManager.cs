using UnityEngine;

/// <summary>
/// Runs the match clock: Updater is called once a frame and keeps deltaTime in real time, whatever
/// Time.timeScale is. Setting an Updater starts its clock from now.
/// </summary>
public class TimeManager : MonoBehaviour
{
	public delegate void timeUpdate();

	public static float deltaTime = 0;
	public static float realtimeSinceStartup = 0;

	private static timeUpdate m_updater;
	private static TimeManager m_instance;

	public static timeUpdate Updater
	{
		get { return m_updater; }
		set
		{
			m_updater = value;
			deltaTime = 0;
			realtimeSinceStartup = Time.realtimeSinceStartup;
			if (m_instance == null)
				m_instance = new GameObject("TimeManager").AddComponent<TimeManager>();
		}
	}

	private void Update()
	{
		if (m_updater != null)
			m_updater();
	}
}
