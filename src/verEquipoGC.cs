/*
 * Shows another team. onFrame0 fills the header from currentShow and hides all ten rows. It then
 * asks the web service for the team's line-up by idEquipo, with the loading indicator on while
 * waiting. On a reply it takes the parsed team name and fills one row per player, up to ten; on an
 * error it closes the window.
 */
using UnityEngine;

/// <summary>
/// Another user's team, opened from the chat's user card (currentShow): name, owner, level, logo
/// and line-up (mcJugador0..9 with nick, level and position).
/// </summary>
public class verEquipoGC : newSprite
{
	private const int maxPlayers = 10;

	/// <summary>
	/// Static and read in onFrame0, so it must be set before this movie loads.
	/// </summary>
	public static chatUserInfo currentShow;

	public void onFrame0() {
		getChildByName("mcVelo").onRollOver = delegate(newCharacter _this) {};
		getChildByName("botCerrar").onRelease = delegate(newCharacter _this) {
			unloadMovie();
		};
		getChildByName("txtNombreEquipo").text = currentShow.teamNameLarge;
		getChildByName("txtNombreUsuario").text = currentShow.userName;
		getChildByName("txtNivel").text = string.Format(newLocalization.getTextByID(10142), currentShow.level);
		getChildByName("mcLogo").loadURL("/equipos/publico/" + Utils.idToURL(currentShow.teamID) + ".png");
		for (int i = 0; i < maxPlayers; i++)
			getChildByName("mcJugador" + i).visible = false;

		mainGC.showLoading = true;
		newWSDaemon.callWS("/publicWS/datos_equipo_alineacion.jsp", delegate(string _resp) {
			mainGC.showLoading = false;
			teamDescriptor team = teamDescriptor.parseDescriptor(_resp);
			getChildByName("txtNombreEquipo").text = team.name;
			// Bounded by both the row count and the team's size.
			for (int i = 0; i < maxPlayers && i < team.players.Length; i++) {
				newCharacter row = getChildByName("mcJugador" + i);
				playerModelDescriptor model = team.players[i].modelDescriptor;
				row.visible = true;
				row.getChildByName("txtNombre").text = model.nick;
				row.getChildByName("txtNivel").text = team.players[i].level.ToString();
				// The position label id is 10049 plus the model's position.
				row.getChildByName("txtPosicion").text = newLocalization.getTextByID(10049 + model.position);
			}
		}, delegate(int _err, string _msg) {
			mainGC.showLoading = false;
			// On an error the window closes without showing a message.
			unloadMovie();
		}, "idEquipo", currentShow.teamID.ToString());
	}
}
