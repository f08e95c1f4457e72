/*
 * Turns a lobby error into a popup. m_error_id selects the localized text. Every case except
 * USUARIO_INACTIVO also passes a callback that calls mainGC.resetGame(false).
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(901)]
public class CMSGLobbyError : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>    
    public UInt16 m_msg_id;
    public Int32 m_error_id;
    public string m_error_string;

    public CMSGLobbyError()
        : base()
    {

    }

    //ENVIA
    public override void process(CNetwork _net)
    {
        switch (m_error_id)
        {
            // An inactive user gets text 10094 with no callback, so the game is not reset.
            case (Int32)LOBBY_ERROR.USUARIO_INACTIVO:
                popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10094), null, null);
                break;
            // A user who is already connected gets text 10073 along with the reset callback.
            case (Int32)LOBBY_ERROR.USUARIO_YA_CONECTADO:
                popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10073), 
                    delegate(newCharacter _this) { mainGC.resetGame(false); }, null);
                break;
            // Every other code, including values not defined in LOBBY_ERROR, shows text 10074 with
            // the same reset callback.
            default:
                popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10074),
                    delegate(newCharacter _this) { mainGC.resetGame(false); }, null);
                break;

        }
    }
    
}
