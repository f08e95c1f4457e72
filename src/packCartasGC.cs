/*
 * Shows a pack of six cards from the static m_cartas. The shop window is hidden while the pack is
 * open and shown again when either button closes it.
 */
using UnityEngine;

public class packCartasGC : newSprite
{
    /// <summary>
    /// Card values for slots 0 to 5, read into the card slots when the window opens.
    /// </summary>
    public static int[] m_cartas = new int[6];

    public void onFrame0()
    {
        if (tiendaGC.instance != null)
            tiendaGC.instance.visible = false;

        getChildByName("botAceptar").onRelease = cerrarPackCartas;

        newCharacter botCerrar = getChildByName("botCerrar");
        if (botCerrar != null)
        {
            botCerrar.onRelease = cerrarPackCartas;
        }

        for (int i = 0; i < 6; ++i)
        {
            getChildByName("mcCarta" + i).userValue = m_cartas[i];
        }
    }

    private void cerrarPackCartas(newCharacter _this)
    {
        unloadMovie();
        if (tiendaGC.instance != null)
            tiendaGC.instance.visible = true;
    }
}
