/*
 * Carries a serialized byte payload between peers. sendValues stores the payload and sends it only
 * while CNetwork.connected is true. process passes the received bytes to
 * BasketTeam.you.deserializeNetworkStamp.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Clase que lleva los datos del q falto del BasketPlayerDescriptor
/// el byte[] se castea al BasketPlayerDescriptor
/// </summary>
[NetMessage(1007)]
public class CMSGEcho : CMSGBase
{
    public Byte[] m_datos;
	
    public CMSGEcho() : base()
    {
    }
	
    //RECIBIR!
    public override void process(CNetwork _net)
    {
		BasketTeam.you.deserializeNetworkStamp(m_datos);
    }
    
    //ENVIAR!
    public void sendValues(byte[] _datos, bool cpu)
    {
        m_datos = _datos;
        // When not connected, the bytes are stored but nothing is sent and nothing is processed
        // locally.
        if (CNetwork.connected)
        {
            send(cpu);
        }
    }
}
