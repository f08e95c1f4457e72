/*
 * Carries a free-form string whose only effect when received is to be written to the debug log.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Generaico para debuguear lo que sea
/// </summary>
[NetMessage(1011)]
public class CMSGEchoDebug : CMSGBase
{
    public string m_datos;

    public CMSGEchoDebug() : base()
    {
    }

    //RECIBIR
    public override void process(CNetwork _net)
    {
        MyDebug.Log(m_datos);
    }
}
