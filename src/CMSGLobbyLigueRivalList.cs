/*
 * Receives the league rival list as a pipe-separated string and rebuilds
 * Stats.currentTeam.ligueOpps. It uses the same layout as CMSGLobbyCheckTournament: two integer
 * header fields, the second being the count, then ten fields per rival. After each rival is added,
 * every chat user not yet advised, other than chatGC.me, is passed to markTournamentRivals. That
 * marking step therefore sees the list as built so far.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(919)]
public class CMSGLobbyLigueRivalList : CMSGBase
{
    public String m_datos; //Messy para despues parsearlo

    public CMSGLobbyLigueRivalList()
        : base()
    {
    }

    public override void process(CNetwork _net)
    {
		int x = 0;
		MyDebug.Log ("RECIBO: CMSGLobbyLigueRivalList [" + m_datos + "]");

		// The list is cleared first, so rivals from a previous list are not merged with the new
		// one.
		Stats.currentTeam.ligueOpps.Clear ();
		string[] Datos = m_datos.Split('|');
		int hayChancesLigueID = Convert.ToInt32(Datos[x++]);
		// Only this second header field, the count, drives the parsing loop.
		int ligueOppsCount = Convert.ToInt32(Datos[x++]);
		if (ligueOppsCount != 0) {
			for (int i = 0; i < ligueOppsCount; i++)
			{
				LigueRival newRival = new LigueRival ();
				newRival.tourney_id = Convert.ToInt32 (Datos [x++]);
				newRival.home_away = Convert.ToInt32 (Datos [x++]);
				newRival.opponent_id = Convert.ToInt32 (Datos [x++]);
				newRival.opponent_name = Datos [x++];
				newRival.opponent_nick	 = Datos [x++];
				newRival.opponent_level = Convert.ToInt32 (Datos [x++]);
				newRival.opponent_user_nick = Datos [x++];
				newRival.opponent_logo = Convert.ToInt32 (Datos [x++]);
				newRival.tourney_round = Convert.ToInt32 (Datos [x++]);
				newRival.tourney_name = Datos [x++];
				Stats.currentTeam.ligueOpps.Add (newRival);
				// The user scan runs once per rival, not once at the end. Example: three rivals
				// walk chatGC.users three times. Users already flagged as advised are skipped.
				if(chatGC.instance != null)
					foreach (chatUserInfo user in chatGC.users)
					{
						if(!user.advised && user != chatGC.me)
							chatGC.instance.markTournamentRivals(user);
					}
				MyDebug.Log (" Torneo [" + newRival.tourney_id + "] Rival [" + newRival.opponent_id + "]"+ newRival.opponent_name + newRival.opponent_nick +" Jornada [" + newRival.tourney_round + "] Nombre [" + newRival.tourney_name  + "]");
			}
		}
    }
}
