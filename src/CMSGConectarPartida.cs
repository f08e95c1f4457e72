/*
 * Asks to connect to a match. sendValues stores the match ID, the team ID and m_sesion, then sends
 * them; receiving this message only logs it.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
/// <summary>
/// Solicitud para conectar a un cliente con un server
/// </summary>
[NetMessage(1001)]
public class CMSGConectarPartida : CMSGBase
{
    /// <summary>
    /// Datos
    /// </summary>
    public uint m_IDPartida;
    public uint m_IDEquipo;
    public string m_sesion;
    public CMSGConectarPartida()
        : base()
    {
    }

    //RECIBIR
    public override void process(CNetwork _net)
    {
        MyDebug.Log("RECIBIR: CMSGConectarPartida");
    }

    public void sendValues(uint _IDPartida, uint _IDEquipo, string _sesion)
    {
        m_IDPartida = _IDPartida;
        m_IDEquipo = _IDEquipo;
        m_sesion = _sesion;
        // The log line shows both IDs but leaves out m_sesion.
        MyDebug.Log("ENVIAR: CMSGConectarPartida m_IDPartida " + m_IDPartida + " m_IDEquipo " + m_IDEquipo);
        send(false);
    }
}
