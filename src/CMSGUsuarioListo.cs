/*
 * Signal from client to host with no payload. sendValues logs and sends it, and receiving it only
 * logs.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Client to host le avisa si esta bien o no el personaje
/// </summary>
[NetMessage(1003)]
public class CMSGUsuarioListo : CMSGBase
{
    public CMSGUsuarioListo()
        : base()
    {

    }

    //RECIBE
    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBO: CMSGUsuarioListo");
    }

    public void sendValues()
    {
        MyDebug.LogWarning("ENVIO: CMSGUsuarioListo");
        send(false);
    }
}
