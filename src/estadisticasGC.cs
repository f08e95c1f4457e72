/*
 * Builds a statistics table for the current team: one row per player, then a totals row beneath
 * it. On the first frame getEstadisticas marks this window as the shown one. If Stats.currentTeam
 * already holds stats, it draws them at once. Otherwise it first fetches them from the web
 * service, parses the reply into that team and then calls showData. showData creates each row from
 * the "datosFila" definition, fills fifteen text fields from fixed stats indices, and moves the
 * existing mcTotales row under the last player row.
 */
using System;
using UnityEngine;

public class estadisticasGC : newSprite
{
	void onFrame0()
	{
		getEstadisticas();
	}

	void showData()
	{
		newCharacterDef drawDef = resources.getByName("datosFila");

		// The first row sits at y -212 and each row steps down 32. With 10 players the rows span
		// -212 to -500, and dy ends at -532, where the totals row is placed.
		float dy = -212;
		for(int i = 0;i < Stats.currentTeam.players.Length;i++)
		{
			teamDescriptor.playerDescriptor player = Stats.currentTeam.players[i];

			newCharacter mcDraw = drawDef.Create(this);
			mcDraw.transform.localPosition = new Vector3(13, dy);

			playerModelDescriptor? model = playerModelDescriptor.getByID(player.modelID);

			mcDraw.getChildByName("txtNombre").text = model.Value.nick;

			// A player with null stats, or whose stats[0] is 0, gets a row of zeros even if other
			// entries are non-zero. The zeros use the same formats as real values.
			if(player.stats != null && player.stats[0] != 0)
			{
				mcDraw.getChildByName("txtV0").text = player.stats[0].ToString("0");
				mcDraw.getChildByName("txtV1").text = player.stats[1].ToString("0");
				mcDraw.getChildByName("txtV2").text = player.stats[2].ToString("0");
				// Columns do not follow array order: txtV3 to txtV5 read indices 4, 5 and 3, and
				// later columns read 11, 14, 13 and 16. Percent values are stored as whole
				// numbers, and the "0%" format multiplies by 100, so 55 becomes 0.55 and shows as
				// "55%".
				mcDraw.getChildByName("txtV3").text = (player.stats[4] / 100.0f).ToString("0%");
				mcDraw.getChildByName("txtV4").text = (player.stats[5] / 100.0f).ToString("0%");
				mcDraw.getChildByName("txtV5").text = (player.stats[3] / 100.0f).ToString("0%");
				// The remaining columns show their raw value rounded to one decimal place.
				mcDraw.getChildByName("txtV6").text = (player.stats[6]).ToString("0.0");
				mcDraw.getChildByName("txtV7").text = (player.stats[7]).ToString("0.0");
				mcDraw.getChildByName("txtV8").text = (player.stats[11]).ToString("0.0");
				mcDraw.getChildByName("txtV9").text = (player.stats[8]).ToString("0.0");
				mcDraw.getChildByName("txtV10").text = (player.stats[9]).ToString("0.0");
				mcDraw.getChildByName("txtV11").text = (player.stats[10]).ToString("0.0");
				mcDraw.getChildByName("txtV12").text = (player.stats[14]).ToString("0.0");
				mcDraw.getChildByName("txtV13").text = (player.stats[13]).ToString("0.0");
				mcDraw.getChildByName("txtV14").text = (player.stats[16]).ToString("0.0");
			}
			else
			{
				mcDraw.getChildByName("txtV0").text = "0";
				mcDraw.getChildByName("txtV1").text = "0";
				mcDraw.getChildByName("txtV2").text = "0";
				mcDraw.getChildByName("txtV3").text = "0%";
				mcDraw.getChildByName("txtV4").text = "0%";
				mcDraw.getChildByName("txtV5").text = "0%";
				mcDraw.getChildByName("txtV6").text = "0.0";
				mcDraw.getChildByName("txtV7").text = "0.0";
				mcDraw.getChildByName("txtV8").text = "0.0";
				mcDraw.getChildByName("txtV9").text = "0.0";
				mcDraw.getChildByName("txtV10").text = "0.0";
				mcDraw.getChildByName("txtV11").text = "0.0";
				mcDraw.getChildByName("txtV12").text = "0.0";
				mcDraw.getChildByName("txtV13").text = "0.0";
				mcDraw.getChildByName("txtV14").text = "0.0";
			}
			dy -= 32;
		}

		// The totals row is not created here. The existing mcTotales child is moved to the y left
		// by the loop and filled from the team-level stats array, using the same index mapping as
		// the player rows.
		newCharacter mcTotales = getChildByName("mcTotales");
		mcTotales.transform.position = new Vector3(13, dy);
		mcTotales.getChildByName("txtV0").text = Stats.currentTeam.stats[0].ToString("0");
		mcTotales.getChildByName("txtV1").text = Stats.currentTeam.stats[1].ToString("0");
		mcTotales.getChildByName("txtV2").text = Stats.currentTeam.stats[2].ToString("0");
		mcTotales.getChildByName("txtV3").text = (Stats.currentTeam.stats[4] / 100.0f).ToString("0%");
		mcTotales.getChildByName("txtV4").text = (Stats.currentTeam.stats[5] / 100.0f).ToString("0%");
		mcTotales.getChildByName("txtV5").text = (Stats.currentTeam.stats[3] / 100.0f).ToString("0%");
		mcTotales.getChildByName("txtV6").text = (Stats.currentTeam.stats[6]).ToString("0.0");
		mcTotales.getChildByName("txtV7").text = (Stats.currentTeam.stats[7]).ToString("0.0");
		mcTotales.getChildByName("txtV8").text = (Stats.currentTeam.stats[11]).ToString("0.0");
		mcTotales.getChildByName("txtV9").text = (Stats.currentTeam.stats[8]).ToString("0.0");
		mcTotales.getChildByName("txtV10").text = (Stats.currentTeam.stats[9]).ToString("0.0");
		mcTotales.getChildByName("txtV11").text = (Stats.currentTeam.stats[10]).ToString("0.0");
		mcTotales.getChildByName("txtV12").text = (Stats.currentTeam.stats[14]).ToString("0.0");
		mcTotales.getChildByName("txtV13").text = (Stats.currentTeam.stats[13]).ToString("0.0");
		mcTotales.getChildByName("txtV14").text = (Stats.currentTeam.stats[16]).ToString("0.0");
	}

	void getEstadisticas()
	{
		// The window is registered as shown before any data arrives, so this also holds while the
		// request is pending.
		mainGC.showedWindow = this;

		// A null team stats array means nothing has been loaded yet. After a successful parse,
		// later openings skip the request and redraw from the stored data.
		if (Stats.currentTeam.stats == null)
		{
			mainGC.showLoading = true;
			// Both callbacks clear the loading indicator. Parsing and drawing share one try, so a
			// parse failure only logs an error and leaves the table undrawn. The error callback
			// draws nothing either.
			newWSDaemon.callWS("/publicWS/estadisticas.jsp",(string _resp) => {

				mainGC.showLoading = false;

				try
				{
					teamDescriptor.parseStatsDescriptor(_resp, Stats.currentTeam);

					showData();
				}
				catch (Exception)
				{
					MyDebug.LogError("Error al procesar el fichero de estadisticar.");
				}

			},(int _ret,string _msg) => {
				mainGC.showLoading = false;
			},
				"idEquipo", Stats.teamID.ToString()
				);

		}
		else
		{
			showData();
		}
	}
}
