/*
 * Drives the shop's player tab. School buttons filter the global player descriptors into a list,
 * which is shown six cards per page. Clicking a card selects a player id, and that player's
 * details, ability bars, 3D preview and two purchase buttons are then filled in. onFrame0 wires
 * the buttons and loads the first school, and updatePage and updateSelected redraw from m_players,
 * m_page and m_selected. The preview lives in tiendaGC.m_shopTeam, a static shared with the shop,
 * and Update turns it while the mouse is dragged over empty space.
 */
using System.Collections.Generic;
using UnityEngine;

public class moduloJugadoresGC : newSprite
{
    /// <summary>
    /// Current school number, one above the button index. It starts at 0, which no button sets, so
    /// the first school press always rebuilds the list.
    /// </summary>
    private int m_currentSchool;
    /// <summary>
    /// Model id of the selected player. It starts at 6, so that player's details are shown before
    /// any card is clicked.
    /// </summary>
    private int m_selected = 6;
    private int m_page;
    /// <summary>
    /// Players of the current school, in the descriptor dictionary's enumeration order; updatePage
    /// takes them six at a time.
    /// </summary>
    private playerModelDescriptor[] m_players;
    /// <summary>
    /// When true, updateSelected rebuilds the 3D preview team. It is cleared after each rebuild, so
    /// refreshing a page or reselecting the same player does not reload the model.
    /// </summary>
    private bool m_dirtyPlayer = true;

    public void onFrame0()
    {
        // Forces the first updateSelected after opening to build the preview, even if the same
        // player id was shown before.
        m_dirtyPlayer = true;
        getChildByName("mcHabilidades").stop();

        // Handle universal unload
        onUnload = delegate(newCharacter _this)
        {
            // On unload the preview team is released and the shared static is set to null, so
            // tiendaGC's own null check skips releasing it again.
            if (tiendaGC.m_shopTeam != null)
            {
                tiendaGC.m_shopTeam.release();
                tiendaGC.m_shopTeam = null;
            }
        };

        for (int i = 0; i < 6; ++i)
        {
            newCharacter buttonSchool = getChildByName("mcEscuelas.botEscuela" + i);
            // The index is stored on the button so the shared handler can tell which one was
            // pressed; button i selects school i + 1.
            buttonSchool.userValue = i;
            buttonSchool.onRelease = delegate(newCharacter _this)
            {
                // Pressing the school that is already loaded is ignored, which keeps the current
                // page and selection.
                if (m_currentSchool != (int)_this.userValue + 1)
                {
                    m_currentSchool = (int)_this.userValue + 1;

                    List<playerModelDescriptor> players = new List<playerModelDescriptor>();

                    foreach (KeyValuePair<int, playerModelDescriptor> item in playerModelDescriptor.descriptors)
                    {
                        // Only players of this school whose state has bit 1 set are listed; for
                        // example state 3 passes and state 2 does not.
                        if (item.Value.school == m_currentSchool)
                            if ((item.Value.state & 1) == 1)
                                players.Add(item.Value);
                    }

                    m_players = players.ToArray();
                    // A newly chosen school always starts on its first page.
                    m_page = 0;

                    updatePage();
                }
            };

            setAbilities();

            getChildByName("botPaginadorIzquierdo").onRelease = delegate(newCharacter _this)
            {
                // The arrows change m_page freely; updatePage clamps it, so going below 0 or past
                // the last page is corrected there.
                m_page--;
                updatePage();
            };

            getChildByName("botPaginadorDerecho").onRelease = delegate(newCharacter _this)
            {
                m_page++;
                updatePage();
            };
            
            // Invoking school button 0 from code loads school 1 on the first pass. On later passes
            // the school already matches, so the handler returns at once.
            getChildByName("mcEscuelas.botEscuela0").onRelease(getChildByName("mcEscuelas.botEscuela0"));
        }
    }

    /// <summary>
    /// Puts the abilities panel on frame 0 with the 15 bars visible and the description hidden. Its
    /// description button leads to setDescription, and the two methods rewire each other's button
    /// on every switch.
    /// </summary>
    private void setAbilities()
    {
        newCharacter habilidades = getChildByName("mcHabilidades");
        habilidades.gotoAndStop(0);
        habilidades.getChildByName("txtDescripcion").visible = false;

        for (int i = 0; i < 15; ++i)
            habilidades.getChildByName("mcBarra" + i).visible = true;

        habilidades.getChildByName("botDescripcion").onRelease = delegate(newCharacter _this)
        {
            setDescription();
        };
    }

    /// <summary>
    /// Opposite of setAbilities: frame 1, description shown and bars hidden, with the abilities
    /// button leading back.
    /// </summary>
    private void setDescription()
    {
        newCharacter habilidades = getChildByName("mcHabilidades");
        habilidades.gotoAndStop(1);
        habilidades.getChildByName("txtDescripcion").visible = true;

        for (int i = 0; i < 15; ++i)
            habilidades.getChildByName("mcBarra" + i).visible = false;

        habilidades.getChildByName("botHabilidades").onRelease = delegate(newCharacter _this)
        {
            setAbilities();
        };
    }

    /// <summary>
    /// Clamps m_page into the valid range and sets both arrows' enabled state. It then fills the
    /// six card slots from m_players and refreshes the selected player's panel.
    /// </summary>
    void updatePage()
    {
        if (m_page <= 0)
        {
            m_page = 0;
            getChildByName("botPaginadorIzquierdo").enable = false;
        }
        else if (m_page > 0)
            getChildByName("botPaginadorIzquierdo").enable = true;

        // Last page index is ceil(count / 6) - 1, e.g. 13 players gives pages 0..2. With zero
        // players this is -1, and m_page stays 0 with every card hidden.
        if (m_page >= Mathf.CeilToInt((float)m_players.Length / 6) - 1)
        {
            m_page = Mathf.Max(0, Mathf.CeilToInt((float)m_players.Length / 6) - 1);
            getChildByName("botPaginadorDerecho").enable = false;
        }
        else if (m_page < Mathf.CeilToInt((float)m_players.Length / 6) - 1)
            getChildByName("botPaginadorDerecho").enable = true;

        (getChildByName("mcJugadores") as selectionGroupGC).userValue = null;

        for (int i = 0; i < 6; ++i)
        {
            // Slot i on page p shows list entry p * 6 + i; for example slot 2 on page 1 shows
            // entry 8.
            int currentPlayer = m_page * 6 + i;
            selectableItemGC chr = (getChildByName("mcJugadores.botJugador" + i) as selectableItemGC);
            chr.stop();

            // Slots past the end of the list are hidden, so the last page can show fewer than six
            // cards.
            if (currentPlayer < m_players.Length)
            {
                playerModelDescriptor current = m_players[currentPlayer];

                // The portrait is loaded by the player's model name from the PlayersFront pack.
                chr.face = StreamingDaemon.getPackFile("PlayersFront").Load(current.model, typeof(Texture2D)) as Texture2D;
                chr.level = current.initLevel;
                // Card position text ids start at 10049, so position 0 reads text 10049 and
                // position 2 reads 10051.
                chr.position = newLocalization.getTextByID(10049 + current.position);
                // The card carries the player id, which its release handler reads to change the
                // selection.
                chr.userValue = current.id;

                newCharacter details = chr.getChildByName("mcDetalles");
                details.getChildByName("txtNombre").text = current.name;
                details.getChildByName("txtNick").text = current.nick;
                details.getChildByName("txtApellido").text = current.surname;
                details.getChildByName("txtBitoons").text = Utils.currency(current.bitoons, Coins.Bitoons);
                details.getChildByName("txtDuddies").text = Utils.currency(current.duddies, Coins.Duddies);
                
                chr.onRelease = delegate(newCharacter _this)
                {
                    // Clicking the card that is already selected does nothing. Any other card
                    // marks the preview dirty, so updateSelected loads the new model.
                    if (m_selected != (int)_this.userValue)
                    {
                        m_selected = (int)_this.userValue;
                        m_dirtyPlayer = true;
                        updateSelected();
                    }
                };

                if (current.id == m_selected)
                    chr.onRelease(chr);

                chr.visible = true;
            }
            else
                chr.visible = false;
        }

        // This runs even when the selected player is not on this page, because the panel follows
        // m_selected rather than the visible cards.
        updateSelected();
    }

    /// <summary>
    /// Fills the detail panel for m_selected: level lock, preview model, texts, 15 ability bars and
    /// both purchase buttons. If the id has no descriptor, the panel is left unchanged.
    /// </summary>
    public void updateSelected()
    {
        // comprobamos si tenemos dicho jugador 
        bool isMine = false;

        // The player counts as owned when any player in the current team has this model id.
        foreach (teamDescriptor.playerDescriptor chrDesc in Stats.currentTeam.players)
        {
            if (chrDesc.modelID == m_selected)
            {
                isMine = true;
                break;
            }
        }

        // obtenemos toda la informacion del jugador
        playerModelDescriptor? chr = playerModelDescriptor.getByID(m_selected);

        if (chr.HasValue)
        {
            playerModelDescriptor current = chr.Value;

            newCharacter nivelBloq = getChildByName("mcNivelBloq");

            // The lock overlay is shown when the player's level is above the team's, with the
            // required level put into a localized format string.
            if (current.level > Stats.currentTeam.level)
            {
                nivelBloq.visible = true;
                nivelBloq.getChildByName("txtNivel").text = string.Format(newLocalization.getTextByID(10142), current.level);
            }
            else
                nivelBloq.visible = false;

            if (m_dirtyPlayer)
            {
                m_dirtyPlayer = false;

                // The previous preview team is released before a new one replaces it in the shared
                // static.
                if (tiendaGC.m_shopTeam != null)
                {
                    tiendaGC.m_shopTeam.release();
                    tiendaGC.m_shopTeam = null;
                }

                // A one-player team holding only the selected model, used just for the preview.
                tiendaGC.m_shopTeam = new teamDescriptor(1, 1, Color.black, Color.black, Color.red, new int[] { current.id });
                TeamRenderer.createTeam(tiendaGC.m_shopTeam, false, delegate()
                {
                    // Runs once createTeam has built the team. It attaches the first player's
                    // object to the viewer, scales it up and starts the idle animation.
                    newObject3DGC jugador = getChildByName("mcJugadorVisor") as newObject3DGC;
                    jugador.gameObject3d = tiendaGC.m_shopTeam.players[0].gameObject;
                    jugador.transform.localScale = new Vector3(200, 200, 200.1f);
                    jugador.play = "IdleInterface";
                }, 100);
            }

            // Detail position text ids start at 10054, a different range from the card's 10049.
            getChildByName("txtPosicionJugador").text = newLocalization.getTextByID(10054 + current.position);
            getChildByName("mcNivel").userValue = current.initLevel;
            getChildByName("txtNombre").text = current.nick;
            getChildByName("mcHabilidades.txtDescripcion").text = newLocalization.getTextByID(31, m_selected);

            // Each of the 15 bars gets values[i] as both its first and third argument, with 0
            // between them.
            for (int i = 0; i < 15; ++i)
                (getChildByName("mcHabilidades.mcBarra" + i) as abilityBarGC).setValues(current.values[i], 0, current.values[i]);

            // nivelBloq is reused here for the Bitoons price box, and below for the Duddies box.
            nivelBloq = getChildByName("mcBitoons");
            nivelBloq.getChildByName("txtCantidad").text = Utils.currency(current.bitoons, Coins.Bitoons);

            // Buying with Bitoons needs all of these: a nonzero price no higher than the team's
            // Bitoons, a team level at least the player's, the player not yet owned, and fewer
            // than 15 players in the team. A price of 0 always leaves the button disabled.
            if (current.bitoons != 0 && current.bitoons <= Stats.currentTeam.bitoons && current.level <= Stats.currentTeam.level && !isMine && Stats.currentTeam.players.Length < 15)
                nivelBloq.getChildByName("botComprar").enable = true;
            else
                nivelBloq.getChildByName("botComprar").enable = false;

            // The handler reads m_selected when pressed and passes the current preview object to
            // the confirmation.
            nivelBloq.getChildByName("botComprar").onRelease = delegate(newCharacter _chr)
            {
                confirmarCompraVentaGC.buy(confirmarCompraVentaGC.Types.Players, m_selected, Coins.Bitoons, 1, (getChildByName("mcJugadorVisor") as newObject3DGC).gameObject3d);
            };

            nivelBloq = getChildByName("mcDuddies");
            nivelBloq.getChildByName("txtCantidad").text = Utils.currency(current.duddies, Coins.Duddies);

            // Same rules as for Bitoons, checked against the Duddies price and balance.
            if (current.duddies != 0 && current.duddies <= Stats.currentTeam.duddies && current.level <= Stats.currentTeam.level && !isMine && Stats.currentTeam.players.Length < 15)
                nivelBloq.getChildByName("botComprar").enable = true;
            else
                nivelBloq.getChildByName("botComprar").enable = false;

            nivelBloq.getChildByName("botComprar").onRelease = delegate(newCharacter _chr)
            {
                confirmarCompraVentaGC.buy(confirmarCompraVentaGC.Types.Players, m_selected, Coins.Duddies, 1, (getChildByName("mcJugadorVisor") as newObject3DGC).gameObject3d);
            };
        }
    }

    bool m_bRotating = false;
    Vector3 m_posRot;

    /// <summary>
    /// Drags on empty space turn the preview. While mouse button 0 is held and no UI element has
    /// mouse focus, each frame's horizontal movement turns the model about its vertical axis.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (newRoot.mouseFocus == null)
            {
                // The first frame of a drag only records the start point.
                if (!m_bRotating)
                {
                    m_bRotating = true;
                    m_posRot = Input.mousePosition;
                }
                else
                {
                    // The offset in pixels is used directly as degrees; moving 10 pixels right
                    // turns the model by -10 degrees.
                    float offset = Input.mousePosition.x - m_posRot.x;
                    if (offset != 0)
                    {
                        // The reference point moves to the current position, so each frame turns
                        // the model only by that frame's new movement.
                        m_posRot = Input.mousePosition;
                        newObject3DGC model = getChildByName("mcJugadorVisor") as newObject3DGC;
                        model.transform.localRotation *= Quaternion.Euler(0, -offset, 0);
                    }
                }
            }
        }
        else
            m_bRotating = false;
    }
}
