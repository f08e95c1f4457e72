/*
 * Lobby notice that two users began a match; process passes both m_user1 and m_user2 to
 * chatGC.removePlayers.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Lobby avisa que dos usuarios comenzaron a jugar
/// </summary>
[NetMessage(915)]
public class CMSGLobbyExitPlay : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>    
    public uint m_user1;
    public uint m_user2;

    public CMSGLobbyExitPlay()
        : base()
    {

    }

    //RECIBE

    public override void process(CNetwork _net)
    {
        //Remuevo a los dos users
        chatGC.removePlayers(m_user1, m_user2);
    }
}
