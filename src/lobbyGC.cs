/*
 * Builds the lobby picker from the data loginGC stored in Stats.loginInfo: lobby strings, ping
 * times and user counts. onFrame0 sorts the lobbies by ping and fills up to nine room slots. A
 * slot's enter button connects CNetwork to that lobby, and hideLobby then swaps in the header and
 * announces the team to the server. onPing writes a ping result into a given slot.
 */
using System;
using System.Collections.Generic;

public class lobbyGC : newSprite
{
	private static lobbyGC m_instance;

	public void onFrame0()
	{
		m_instance = this;
		getChildByName("mcVelo").onRollOver = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
		});
		base.getChildByName("botCerrar").onPress = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			base.unloadMovie();
		});
		string[] lobbyURIS = Stats.loginInfo["lobbys"] as string[];
		int[] pings = Stats.loginInfo["pings"] as int[];
		int[] users = Stats.loginInfo["users"] as int[];
		// Keys are the ping zero-padded to ten digits, then '#' and the lobby string, so string
		// order matches numeric order (45 becomes 0000000045 and sorts before 0000000120), and
		// equal pings still give distinct keys.
		SortedList<string, string> sortedStr = new SortedList<string, string>();
		for (int i = 0; i < lobbyURIS.Length; i++)
		{
			sortedStr.Add(pings[i].ToString("D10") + "#" + lobbyURIS[i], lobbyURIS[i] + "|" + users[i]);
		}
		// Only slots mcModuloSala0 to mcModuloSala8 exist: lobbies past the ninth are not shown,
		// and slots without a lobby are hidden.
		for (int j = 0; j < 9; j++)
		{
			newCharacter sala = base.getChildByName("mcModuloSala" + j);
			if (j < sortedStr.Count)
			{
				// Three pieces are read, so each lobby string must carry one '|' of its own. Piece
				// 0 becomes the slot's connect target, piece 1 holds the shown name after ':', and
				// piece 2 is the user count appended above.
				string[] splitData = sortedStr.Values[j].Split(new char[]
				{
					'|'
				});
				sala.userValue = splitData[0];
				string[] splitZone = splitData[1].Split(new char[]
				{
					':'
				});
				sala.getChildByName("txtNombreSala").text = splitZone[1].ToUpper();
				int ping = int.Parse(sortedStr.Keys[j].Split(new char[]
				{
					'#'
				})[0]);
				sala.getChildByName("txtDescripcionSala").text = ping + " ms";
				sala.visible = true;
				sala.getChildByName("txtUsuariosConectados").text = string.Format(newLocalization.getTextByID(10210), splitData[2]);
				// 9999 is the value loginGC writes before any ping is known, so such a slot gets
				// the red bar and is disabled; any ping of 500 or more also disables the enter
				// button.
				sala.getChildByName("botEntrar").enable = (ping < 500);
				if (ping == 9999)
				{
					sala.getChildByName("mcBarra.mcBarraVerde").visible = false;
					sala.getChildByName("mcBarra.mcBarraRoja").visible = true;
					sala.enable = false;
				}
				else
				{
					sala.getChildByName("mcBarra.mcBarraVerde").visible = true;
					sala.getChildByName("mcBarra.mcBarraRoja").visible = false;
					sala.enable = true;
				}
			}
			else
			{
				sala.visible = false;
			}
			// Attached to every slot, hidden ones included; the lobby address is read from the
			// button's parent slot.
			sala.getChildByName("botEntrar").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _this)
			{
				mainGC.showLoading = true;
				Stats.URLLobby = (_this.parent.userValue as string);
				CNetwork.URL = Stats.URLLobby;
				// The first callback continues after the connect. The other two show the same
				// message and restart through resetGame.
				CNetwork.connect(new NetCallbackType(delegate
				{
					foreach (teamDescriptor.playerDescriptor playerDescriptor in Stats.currentTeam.players)
					{
						// Every player object of the current team is moved to layer 31 before the
						// lobby is left.
						TeamRenderer.setPlayerLayer(playerDescriptor.gameObject, 31);
					}
					this.hideLobby();
				}), new NetCallbackType(delegate
				{
					mainGC.showLoading = false;
					popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10073), new newCharacter.mouseEvent(delegate(newCharacter _this2)
					{
						mainGC.resetGame(false);
					}), null);
				}), new NetCallbackType(delegate
				{
					mainGC.showLoading = false;
					popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10073), new newCharacter.mouseEvent(delegate(newCharacter _this2)
					{
						mainGC.resetGame(false);
					}), null);
				}));
			});
		}
	}

	/// <summary>
	/// Shows a ping on the slot passed as _user and enables its button, without the 500 limit or
	/// the bar colours that onFrame0 applies.
	/// </summary>
	public void onPing(int _ping, object _user)
	{
		(_user as newCharacter).getChildByName("txtDescripcionSala").text = _ping + " ms";
		(_user as newCharacter).getChildByName("botEntrar").enable = true;
	}
	/// <summary>
	/// Loads the full header into mc_cabecera. Once it is ready, the mini header and the lobby are
	/// unloaded, and CMSGLobbyNewUser sends the team id and web session over the new connection.
	/// </summary>
	public void hideLobby()
	{
		newRoot.loadMovie("cabecera", new newCharacter.mouseEvent(delegate(newCharacter _this2)
		{
			(mainGC.mc_contenedor.getChildByName("miniCabecera") as newSprite).unloadMovie();
			unloadMovie();
			CNetwork.getMessage<CMSGLobbyNewUser>().sendValues(Stats.currentTeam.id, newWSDaemon.session);
			mainGC.showLoading = false;
		}), mainGC.mc_cabecera);
	}
}
