/*
 * Registers the user with the lobby by sending m_equipo_id and m_hashSesion. This class defines no
 * receive handling of its own.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
[NetMessage(902)]
public class CMSGLobbyNewUser : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>    
    public uint m_equipo_id;
    public string m_hashSesion;

    public CMSGLobbyNewUser()
        : base()
    {

    }

    public void sendValues(uint _equipo_id, string _hashSesion)
    {
        m_equipo_id = _equipo_id;
        m_hashSesion = _hashSesion;
        send(false);
    }
}
