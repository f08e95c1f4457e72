/*
 * Lobby reply to a connection attempt, carrying m_user_id; its process does nothing.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
/// <summary>
/// Lobby le informa al usuario el resultado de la conexion
/// </summary>
[NetMessage(903)]
public class CMSGLobbyNewUserRes : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>    
    public uint m_user_id;

    public CMSGLobbyNewUserRes()
        : base()
    {

    }

    public override void process(CNetwork _net)
    {
    }

}
