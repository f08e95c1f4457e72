/// <summary>
/// A pending league match against another team, as the lobby sends it.
/// </summary>
public class LigueRival
{
	public int tourney_id;
	public int home_away;
	public int opponent_id;
	public string opponent_name;
	public string opponent_nick;
	public int opponent_level;
	public string opponent_user_nick;
	public int opponent_logo;
	public int tourney_round;
	public string tourney_name;
}
