/*
 * Lobby message with no payload; receiving it only writes a log line.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(911)]
public class CMSGLobbyCancelPreferences : CMSGBase
{
    public CMSGLobbyCancelPreferences()
        : base()
    {

    }

    //RECIBE
    public override void process(CNetwork _net)
    {
        MyDebug.Log("RECIBIDO: CMSGLobbyCancelPreferences ");
    }
}
