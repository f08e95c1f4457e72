/*
 * Shows the player at index equiparGC.m_current with a remove button for each of two tattoo slots.
 * A slot whose item id is 0 is disabled and its button handler cleared. A removal posts to the web
 * service with "-1" for the removed slot in slot6 or slot7 and "0" for the other. On success
 * removeTatoo updates the player, refreshes the equipment screen if it is open, and closes this
 * window.
 */
using System;
using UnityEngine;

public class quitarTatooGC : newSprite
{
	void onFrame0()
	{
		getChildByName("mcVelo").onRollOut = (_this) => {
		};
		// Close and cancel both unload the window without changing anything.
		getChildByName("botCerrar").onRelease = (_this) => {
			unloadMovie();
		};
		getChildByName("botCancelar").onRelease = (_this) => {
			unloadMovie();
		};

		playerModelDescriptor? mdl = playerModelDescriptor.getByID(Stats.currentTeam.players[equiparGC.m_current].modelID);
		if (mdl.HasValue)
		{
			getChildByName("txtNombreJugador").text = mdl.Value.nick;
		}
		newObject3DGC mcJugador = getChildByName("mcJugador") as newObject3DGC;
		// The player's 3D object is cloned at scale 125 for display.
		mcJugador.gameObject3d = GameObject.Instantiate(Stats.currentTeam.players[equiparGC.m_current].gameObject) as GameObject;
		mcJugador.transform.localScale = Vector3.one * 125;
		mcJugador.play = UnityEngine.Random.value > 0.5f ? "IdleRelax02" : "IdleRelax";

		if (Stats.currentTeam.players[equiparGC.m_current].slots[0].id == 0)
		{
			getChildByName("mcTatoo1").enable = false;
			getChildByName("mcTatoo1.mcImagenTatoo").userValue = null;
			getChildByName("mcTatoo1.botQuitar").onRelease = null;
		}
		else
		{
			getChildByName("mcTatoo1").enable = true;
			// The slot entry goes into the image's userValue. For an empty slot it is set to null.
			getChildByName("mcTatoo1.mcImagenTatoo").userValue = Stats.currentTeam.players[equiparGC.m_current].slots[0];
			getChildByName("mcTatoo1.botQuitar").onRelease = (_this) => {
				mainGC.showLoading = true;
				// The loading indicator stays on until removeTatoo clears it on success. The error
				// callback clears it and only logs the code and message, so the slot stays as it
				// was.
				newWSDaemon.callWS("/publicWS/quitar_tatuaje.jsp",(string _res) => {

					removeTatoo(0);

				},(int _ret,string _msg) => {
					mainGC.showLoading = false;
					MyDebug.Log("quitar_tatuaje.jsp ERR: " + _ret + " " + _msg);
				},
					"equipo_id",Stats.teamID.ToString()
					,"jugador_id",Stats.currentTeam.players[equiparGC.m_current].id.ToString()
					,"slot6","-1"
					,"slot7","0"
					);
			};
		}

		if (Stats.currentTeam.players[equiparGC.m_current].slots[1].id == 0)
		{
			getChildByName("mcTatoo2").enable = false;
			getChildByName("mcTatoo2.mcImagenTatoo").userValue = null;
			getChildByName("mcTatoo2.botQuitar").onRelease = null;
		}
		else
		{
			getChildByName("mcTatoo2").enable = true;
			getChildByName("mcTatoo2.mcImagenTatoo").userValue = Stats.currentTeam.players[equiparGC.m_current].slots[1];
			getChildByName("mcTatoo2.botQuitar").onRelease = (_this) => {
				mainGC.showLoading = true;
				newWSDaemon.callWS("/publicWS/quitar_tatuaje.jsp",(string _res) => {

					removeTatoo(1);

				},(int _ret,string _msg) => {
					mainGC.showLoading = false;
					MyDebug.Log("quitar_tatuaje.jsp ERR: " + _ret + " " + _msg);
				},
					"equipo_id",Stats.teamID.ToString()
					,"jugador_id",Stats.currentTeam.players[equiparGC.m_current].id.ToString()
					,"slot6","0"
					,"slot7","-1"
					);
			};
		}
	}

	private void removeTatoo(int _id)
	{
		mainGC.showLoading = false;

		// aplicarObjeto must run before clean, because it reads the slot's item id, which clean
		// then resets.
		Stats.currentTeam.players[equiparGC.m_current].aplicarObjeto(Stats.currentTeam.players[equiparGC.m_current].slots[_id].id, true);

		Stats.currentTeam.players[equiparGC.m_current].slots[_id].clean(); // id 0 significa que el slot no tiene objeto; without its uid too, or vestir would post it again
		if (equiparGC.instance != null)
		{
			// Only while equiparGC is open: calls extractCard(10003, 1) on the team and refreshes
			// the equipment views, before this window unloads.
			Stats.currentTeam.extractCard(10003, 1);
			equiparGC.instance.refreshCards();
			equiparGC.instance.updateInUseSlots();
			equiparGC.instance.updateItemsVisual();
			equiparGC.instance.updateControlsPageItems();
			equiparGC.instance.updatePlayer(equiparGC.m_current);
		}

		unloadMovie();
	}
}
