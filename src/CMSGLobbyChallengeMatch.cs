/*
 * Carries the details of a challenge: the challenger's user and team IDs, m_nivel, m_powerplay,
 * the match type, m_duracion, m_retador, the nick and the team name. process logs these and
 * records this instance and the matching chat user in inicioGC. It then hands the challenge to
 * moduloDesafioGC.recibirDesafio. CMSGLobbyChallengeInvite derives from this class and repeats the
 * same steps.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Lobby le informa que alguien te acepto el reto
/// </summary>
[NetMessage(906)]
public class CMSGLobbyChallengeMatch : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>    
    public uint m_user_id;
    public uint m_team_id;
    public ushort m_nivel;
    public Single m_powerplay;
    public ushort m_tipo_partido;
    public ushort m_duracion;
    public ushort m_retador;

    public string m_nick;
    public string m_team;

    public CMSGLobbyChallengeMatch()
        : base()
    {

    }

    //RECIBE
    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGLobbyChallengeMatch m_user_id " + m_user_id + " m_team_id " + m_team_id + " m_nivel " + m_nivel + " m_powerplay " + m_powerplay +
         " m_nick " + m_nick + " m_team " + m_team + " m_duracion " + m_duracion + " m_tipo_partido " + m_tipo_partido + " " + m_retador);

        // Both inicioGC fields are set before recibirDesafio runs, so they already hold this
        // challenge during that call.
        inicioGC.challengeInfo = this;
        inicioGC.currentChallenger = chatGC.getUserByID(m_user_id);

        moduloDesafioGC.recibirDesafio(this);
    }
}
