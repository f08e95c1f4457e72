/*
 * Handles a rejected challenge. It calls moduloDesafioGC.rechazarDesafio(null), then, if a popup
 * container exists, unloads its child named reto.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Lobby le informa que un usuario rechazo el desafio
/// </summary>
[NetMessage(908)]
public class CMSGLobbyRejectMatch : CMSGBase
{
    public CMSGLobbyRejectMatch()
        : base()
    {

    }

    //RECIBE

    public override void process(CNetwork _net)
    {
        MyDebug.Log("RECIBIDO: CMSGLobbyRejectMatch");
        moduloDesafioGC.rechazarDesafio(null);
        // The popup container and the reto child may each be absent, and either case skips the
        // unload.
        if (mainGC.mc_contenedorPopup != null)
        {
            newCharacter _mc = mainGC.mc_contenedorPopup.getChildByName("reto");
            if (_mc != null) (_mc as retoGC).unloadMovie();
        }
    }

}
