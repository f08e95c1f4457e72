/// <summary>
/// Plays the game's music: 0 before a match, 1 in the menus, 2 in the shop.
/// </summary>
public class MusicDaemon
{
	private static MusicDaemon m_instance = new MusicDaemon();
	private int m_music = -1;

	public static MusicDaemon instance { get { return m_instance; } }

	public void playMusic(int _music) {
		if (m_music != _music)
			MyDebug.Log("playMusic " + _music);
		m_music = _music;
	}
}
