/*
 * Runs the shop window: it switches the music, shows the team's coin balances, and keeps one of
 * three tab modules (equipment, cards or players) in its container at a time. Each tab button
 * removes whichever other module exists and creates its own, and the players tab opens first.
 * Other windows use the static instance to reach updateCoins and visibility. m_shopTeam holds the
 * preview team that the players module builds and that unloading releases.
 */
using UnityEngine;

public class tiendaGC : newSprite
{
    /// <summary>
    /// Preview team of the players tab. Both this window and the players module check it for null
    /// before releasing, so whoever releases it also sets it to null.
    /// </summary>
    public static teamDescriptor m_shopTeam;

    private static tiendaGC m_instance;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no shop exists.
    /// </summary>
    public static tiendaGC instance
    {
        get { return m_instance; }
        set { m_instance = value; }
    }

    /// <summary>
    /// At most one of these three is non-null at a time, because each tab handler clears the other
    /// two.
    /// </summary>
    private newSprite m_jugadores;
    private newSprite m_cartas;
    private newSprite m_equipacion;

    void Awake()
    {
        m_instance = this;
    }

    public override void OnDestroy()
    {
        m_instance = null;
        base.OnDestroy();
    }

    public void onFrame0()
    {
        MusicDaemon.instance.playMusic(2);

        onUnload = delegate(newCharacter _this)
        {
            // On unload the music returns to track 1, the preview team is released, and the header
            // and the previously shown window are made visible again.
            MusicDaemon.instance.playMusic(1);
            if (m_shopTeam != null)
            {
                m_shopTeam.release();
                m_shopTeam = null;
            }

            if (cabeceraGC.instance != null)
                cabeceraGC.instance.visible = true;

            if (mainGC.showedWindow != null)
                mainGC.showedWindow.visible = true;
        };

        getChildByName("botComprarBitoons").onRelease = delegate(newCharacter _this)
        {
            // Asks for confirmation, then opens the address stored in localized text 10133.
            popupGC.instance.showPopup(popupGC.Mode.AceptarCancelar, newLocalization.getTextByID(10185), delegate(newCharacter _this2)
            {
                Utils.openURL(newLocalization.getTextByID(10133));
            }, null);
        };

        getChildByName("botCerrar").onRelease = delegate(newCharacter _this)
        {
            unloadMovie();
        };
        #region Botonera
        newCharacter btm = getChildByName("mcBotonera.botEquipacion");
        btm.text = newLocalization.getTextByID(11101);
        btm.onRelease = delegate(newCharacter _this)
        {
            // Pressing the tab that is already open does nothing.
            if (m_equipacion == null)
            {
                if (m_cartas != null)
                {
                    m_cartas.remove();
                    m_cartas = null;
                }

                if (m_jugadores != null)
                {
                    m_jugadores.remove();
                    m_jugadores = null;
                }

                m_equipacion = resources.getByName("moduloEquipacion").Create(getChildByName("mcContenedor") as newSprite) as newSprite;
                m_equipacion.name = "moduloJugadores";
                m_equipacion.transform.localPosition = new Vector3(711, -732);
                newSprite.needSort = true;
            }
        };

        btm = getChildByName("mcBotonera.botCartas");
        btm.text = newLocalization.getTextByID(11102);
        btm.onRelease = delegate(newCharacter _this)
        {
            if (m_cartas == null)
            {
                if (m_equipacion != null)
                {
                    m_equipacion.remove();
                    m_equipacion = null;
                }

                if (m_jugadores != null)
                {
                    m_jugadores.remove();
                    m_jugadores = null;
                }

                m_cartas = resources.getByName("moduloCartas").Create(getChildByName("mcContenedor") as newSprite) as newSprite;
                m_cartas.name = "moduloJugadores";
                m_cartas.transform.localPosition = new Vector3(765, -724);
                newSprite.needSort = true;
            }
        };

        // Players tab; once wired, its handler is called with null so this tab opens first.
        btm = getChildByName("mcBotonera.botJugadores");
        btm.text = newLocalization.getTextByID(11100);
        btm.onRelease = delegate(newCharacter _this)
        {
            if (m_jugadores == null)
            {
                if (m_equipacion != null)
                {
                    m_equipacion.remove();
                    m_equipacion = null;
                }

                if (m_cartas != null)
                {
                    m_cartas.remove();
                    m_cartas = null;
                }

                m_jugadores = resources.getByName("moduloJugadores").Create(getChildByName("mcContenedor") as newSprite) as newSprite;
                m_jugadores.name = "moduloJugadores";
                m_jugadores.transform.localPosition = new Vector3(511, -390);
                newSprite.needSort = true;
            }
        }; btm.onRelease(null);
        #endregion
        updateCoins();
    }

    /// <summary>
    /// Writes both balances from the current team; renovacionGC calls it after a purchase.
    /// </summary>
    public void updateCoins()
    {
        getChildByName("txtBitoonsUsuario").text = Utils.currency(Stats.currentTeam.bitoons, Coins.Bitoons, true);
        getChildByName("txtDuddiesUsuario").text = Utils.currency(Stats.currentTeam.duddies, Coins.Duddies, true);
    }
}
