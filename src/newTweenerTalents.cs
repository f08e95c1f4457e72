/// <summary>
/// The tweens of the in-match talents, removed together when a quarter begins.
/// </summary>
public class newTweenerTalents : newTweener
{
	public static void removeAllTalents() {
		foreach (newTweener tween in m_tweens.ToArray())
			if (tween is newTweenerTalents)
				Destroy(tween);
	}
}
