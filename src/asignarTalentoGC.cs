using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spends the team's talent points (talPoints) on the talents of the player chosen in equipar: row
/// mcTalentoN is talent N of the catalogue, with the points the player has in it; botAsignar gives it
/// one more point.
/// </summary>
public class asignarTalentoGC : newSprite
{
	private int[] m_talents;

	public void onFrame0()
	{
		getChildByName("botCerrar").onRelease = delegate { unloadMovie(); };
		getChildByName("txtNombreJugador").text = Stats.currentTeam.players[equiparGC.m_current].modelDescriptor.nick;
		m_talents = new List<int>(talentDescriptor.descriptors.Keys).ToArray();
		for (int i = 0; getChildByName("mcTalento" + i) != null; i++)
		{
			newCharacter row = getChildByName("mcTalento" + i);
			row.visible = i < m_talents.Length;
			if (!row.visible)
				continue;
			row.getChildByName("mcTalento").userValue = m_talents[i];
			row.getChildByName("botAsignar").userValue = m_talents[i];
			row.getChildByName("botAsignar").onRelease = delegate(newCharacter _this) { asignar((int)_this.userValue); };
		}
		asignar(0);
	}

	/// <summary>
	/// Talent 0 only asks for the player's points.
	/// </summary>
	private void asignar(int _talent)
	{
		mainGC.showLoading = true;
		newWSDaemon.callWS("/publicWS/asignar_talento.jsp", delegate(string _resp) {
			mainGC.showLoading = false;
			Hashtable t = newWSDaemon.split(_resp, ';');
			Stats.currentTeam.talPoints = int.Parse(t["talentos"] as string);
			getChildByName("txtPuntosTalento").text = Stats.currentTeam.talPoints.ToString();
			if (equiparGC.instance != null)
				equiparGC.instance.getChildByName("mcPuntosTalento.txtPuntosTalento").text = Stats.currentTeam.talPoints.ToString();
			for (int i = 0; i < m_talents.Length; i++)
			{
				newCharacter row = getChildByName("mcTalento" + i);
				if (row == null)
					break;
				row.getChildByName("txtPuntos").text = t["t" + m_talents[i]] as string ?? "0";
				row.getChildByName("botAsignar").enable = Stats.currentTeam.talPoints > 0;
			}
		}, delegate(int _ret, string _msg) {
			mainGC.showLoading = false;
			popupGC.instance.showPopup(popupGC.Mode.Aceptar, string.Format(newLocalization.getTextByID(10188), _ret));
		}, "equipo_id", Stats.teamID.ToString(), "jugador_id", Stats.currentTeam.players[equiparGC.m_current].id.ToString(), "talento_id", _talent.ToString());
	}
}
