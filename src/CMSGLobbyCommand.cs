/*
 * Holds a target user ID and a time parsed from a string parameter. setValues only stores the
 * values and does not send them, and receiving the message does nothing.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(916)]
public class CMSGLobbyCommand : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>  
    public uint m_user_id;
    public Int32 m_time;

    public CMSGLobbyCommand()
        : base()
    {

    }

    //ENVIA

    public override void process(CNetwork _net)
    {
    }

    public void setValues(int _command,  uint _user_id, String _parameter)
    {
        m_user_id = _user_id;
        // Int32.Parse throws on text that is not a whole number. Example: "30" gives 30, but "30s"
        // throws.
        m_time = Int32.Parse(_parameter);
    }
}
