/*
 * Requests and receives the league rival list as one pipe-separated string. sendValues sends an
 * empty m_datos. process clears Stats.currentTeam.ligueOpps and rebuilds it from the reply. The
 * reply starts with two integer header fields, the second being the rival count. Ten fields per
 * rival follow, in this order: tourney ID, home/away, opponent ID, name, nick, level, user nick,
 * logo, round and tourney name.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Mensaje generico para recibir strings
/// </summary>
[NetMessage(921)]
public class CMSGLobbyCheckTournament : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>    
    public string m_datos; //Messy para despues parsearlo

    public CMSGLobbyCheckTournament()
        : base()
    {

    }

    public override void process(CNetwork _net)
    {
		int x = 0;
		MyDebug.Log ("RECIBO: CMSGLobbyCheckTournament [" + m_datos + "]");

		// The list is cleared before parsing begins. Convert.ToInt32 throws on a non-numeric
		// field, and indexing throws when the fields run out. A malformed or short reply therefore
		// leaves only the rivals added before that point.
		Stats.currentTeam.ligueOpps.Clear ();
		// x is the running index into the split fields and advances once for every field read.
		string[] Datos = m_datos.Split('|');
		int hayChancesLigueID = Convert.ToInt32(Datos[x++]);
		// With a count of 2, the reply must hold 2 + 2 × 10 = 22 fields. A count of 0 leaves the
		// list empty.
		int ligueOppsCount = Convert.ToInt32(Datos[x++]);
		if (ligueOppsCount != 0) {
			for (int i = 0; i < ligueOppsCount; i++) {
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
				MyDebug.Log (" Torneo [" + newRival.tourney_id + "] Rival [" + newRival.opponent_id + "] Jornada [" + newRival.tourney_round + "] Nombre [" + newRival.tourney_name + "]");
				Stats.currentTeam.ligueOpps.Add (newRival);
			}
		}
    }

    /// <summary>
    /// Envio
    /// </summary>
    public void sendValues()
    {
        // The request carries an empty string; process handles the reply string.
        m_datos = string.Empty;
		MyDebug.Log("ENVIO: CMSGLobbyCheckTournament [" + m_datos+ "]");
        send(false);
    }
}
