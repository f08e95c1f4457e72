/*
 * Signals that the match has started; when received, it only logs m_timeStamp.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// El servidor avisa de que la partida comenzo
/// </summary>
[NetMessage(1004)]
public class CMSGEmpiezaPartida : CMSGBase
{
    public Int32 m_timeStamp;    

    public CMSGEmpiezaPartida() : base()
    {
    }

    //RECIBIR
    public override void process(CNetwork _net)
    {
        MyDebug.Log("RECIBO: CMSGEmpiezaPartida serverTime " + m_timeStamp);
    }
}
