/*
 * Signals that the match has ended, carrying an m_motivo code that process only logs.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Se avisa que el match termino
/// </summary>
[NetMessage(1005)]
public class CMSGEndMatch : CMSGBase
{
    public Int32 m_motivo;

    public CMSGEndMatch()
        : base()
    {
    }

    //RECIBIR
    public override void process(CNetwork _net)
    {
        MyDebug.Log("RECIBIDO: CMSGEndMatch " + m_motivo);
    }

}
