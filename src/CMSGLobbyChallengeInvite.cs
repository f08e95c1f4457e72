/*
 * Handles an incoming challenge invitation. It reuses the fields of CMSGLobbyChallengeMatch and
 * the same steps: log, keep this instance as inicioGC.challengeInfo, resolve the challenger
 * through chatGC.getUserByID, and pass it to moduloDesafioGC.recibirDesafio.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(914)]
public class CMSGLobbyChallengeInvite : CMSGLobbyChallengeMatch
{
    public CMSGLobbyChallengeInvite() : base()
    {

    }

    //RECIBE
    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGLobbyChallengeInvite m_user_id " + m_user_id + " m_team_id " + m_team_id + " m_nivel " + m_nivel + " m_powerplay " + m_powerplay +
             " m_nick " + m_nick + " m_team " + m_team + " m_duracion " + m_duracion + " m_tipo_partido " + m_tipo_partido + " " + m_retador);

        // The message instance itself is stored, not a copy of its fields.
        inicioGC.challengeInfo = this;
        inicioGC.currentChallenger = chatGC.getUserByID(m_user_id);

        moduloDesafioGC.recibirDesafio(this);
    }
}
