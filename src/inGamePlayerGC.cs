/// <summary>
/// The controlled player of a team in the HUD (mcPlayerHome: this client's team, mcPlayerAway:
/// the rival): face, nick, number and fouls. It follows the team's control (keeping the last one
/// while nobody has it), and forceUpdate redraws it at once (a foul).
/// </summary>
public class inGamePlayerGC : newSprite
{
	private BasketPlayer m_player;

	private BasketTeam team { get { return name == "mcPlayerHome" ? BasketTeam.me : BasketTeam.you; } }

	private void Update() {
		if (team != null && team.onControl != m_player)
			forceUpdate();
	}

	public void forceUpdate() {
		m_player = team.onControl;
		if (m_player == null)
			return;
		teamDescriptor.playerDescriptor ply = m_player.descriptor;
		getChildByName("mcCara").texture = ply.front;
		getChildByName("txtNombre").text = ply.modelDescriptor.nick;
		getChildByName("txtDorsal").text = ply.number.ToString();
		getChildByName("txtFaltas").text = ply.faltas.ToString();
	}
}
