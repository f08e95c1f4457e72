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
		SortedList<string, string> sortedStr = new SortedList<string, string>();
		for (int i = 0; i < lobbyURIS.Length; i++)
		{
			sortedStr.Add(pings[i].ToString("D10") + "#" + lobbyURIS[i], lobbyURIS[i] + "|" + users[i]);
		}
		for (int j = 0; j < 9; j++)
		{
			newCharacter newCharacter = base.getChildByName("mcModuloSala" + j);
			if (j < sortedStr.Count)
			{
				string[] splitData = sortedStr.Values[j].Split(new char[]
				{
					'|'
				});
				newCharacter.userValue = splitData[0];
				string[] splitZone = splitData[1].Split(new char[]
				{
					':'
				});
				newCharacter.getChildByName("txtNombreSala").text = splitZone[1].ToUpper();
				int ping = int.Parse(sortedStr.Keys[j].Split(new char[]
				{
					'#'
				})[0]);
				newCharacter.getChildByName("txtDescripcionSala").text = ping + " ms";
				newCharacter.visible = true;
				newCharacter.getChildByName("txtUsuariosConectados").text = string.Format(newLocalization.getTextByID(10210), splitData[2]);
				newCharacter.getChildByName("botEntrar").enable = (ping < 500);
				if (ping == 9999)
				{
					newCharacter.getChildByName("mcBarra.mcBarraVerde").visible = false;
					newCharacter.getChildByName("mcBarra.mcBarraRoja").visible = true;
					newCharacter.enable = false;
				}
				else
				{
					newCharacter.getChildByName("mcBarra.mcBarraVerde").visible = true;
					newCharacter.getChildByName("mcBarra.mcBarraRoja").visible = false;
					newCharacter.enable = true;
				}
			}
			else
			{
				newCharacter.visible = false;
			}
			newCharacter.getChildByName("botEntrar").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _this)
			{
				mainGC.showLoading = true;
				Stats.URLLobby = (_this.parent.userValue as string);
				CNetwork.URL = Stats.URLLobby;
				CNetwork.connect(new NetCallbackType(delegate
				{
					foreach (teamDescriptor.playerDescriptor playerDescriptor in Stats.currentTeam.players)
					{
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

	public void onPing(int _ping, object _user)
	{
		(_user as newCharacter).getChildByName("txtDescripcionSala").text = _ping + " ms";
		(_user as newCharacter).getChildByName("botEntrar").enable = true;
	}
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
