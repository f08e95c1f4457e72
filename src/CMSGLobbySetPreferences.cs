/*
 * Sends the user's lobby match preferences: m_nivel, m_powerplay, m_puntuable, m_tiempo and
 * m_password. setValues both stores the values and sends them, while the receive path only logs.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(910)]
public class CMSGLobbySetPreferences : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>    
    public ushort m_nivel;
    public ushort m_powerplay;
    public ushort m_puntuable;
    public ushort m_tiempo;
    public string m_password = string.Empty;

    public CMSGLobbySetPreferences()
        : base()
    {

    }

    //RECIBE
    public override void process(CNetwork _net)
    {
        MyDebug.Log("RECIBIR: CMSGLobbySetPreferences ");
    }

    public void setValues(ushort _nivel, ushort _powerplay, ushort _puntuable, ushort _tiempo, string _password)
    {
        m_nivel = _nivel;
        m_powerplay = _powerplay;
        m_puntuable = _puntuable;
        m_tiempo = _tiempo;
        m_password = _password;
        // The log line leaves out m_password.
        MyDebug.Log("ENVIAR: CMSGLobbySetPreferences m_nivel " + m_nivel + " m_powerplay " + m_powerplay + " m_puntuable " + m_puntuable + " m_tiempo " + m_tiempo);
        send(false);
    }
}
