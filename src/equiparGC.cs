/*
 * Drives the equipment screen for a team's players: a roster strip of five 3D models, a
 * selected-player panel with seven worn slots, and a tabbed inventory showing either clothing (12
 * per page) or cards (8 per page). onFrame0 fetches the child clips and wires every drag, drop and
 * paging handler. Equipping, unequipping and swapping all go through ponerObjeto or
 * dropItemOnPestanas. These edit Stats.currentTeam directly and then redraw the slots and
 * inventory. Changed slots are flagged in player_changed and posted to the server by sendPlayer
 * when the selection changes, an item is dropped on the sell area, or the screen unloads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class equiparGC : newSprite
{
    /// <summary>
    /// Index into Stats.currentTeam.players of the player shown in the large panel; being static,
    /// it survives closing and reopening the screen and is read again in onFrame0.
    /// </summary>
    public static int m_current = 0;

    private newCharacter bot_CartasManager;
    private newCharacter bot_Equipacion;
    private newCharacter bot_PaginadorDerecho_Items;
    private newCharacter bot_PaginadorIzquierdo_Items;
    private newCharacter bot_PaginadorDerecho_Cards;
    private newCharacter bot_PaginadorIzquierdo_Cards;
    private newCharacter bot_PaginadorDerecho;
    private newCharacter bot_PaginadorIzquierdo;

    private newSprite mc_Pestanas;
    private newSprite mc_Items;
    private newSprite mc_Cartas;
    private newSprite mc_objetosUsados;
    private newSprite mc_Vender;

    /// <summary>
    /// Page count of the card tab, worked out as a ceiling division in updateControlsPageCards.
    /// </summary>
    private int m_pagTotalesCartas;
    private int m_pageCartas = 0;
    /// <summary>
    /// Filtered view of the team's cards, refilled by getCards with only those whose descriptor
    /// type is 2.
    /// </summary>
    private readonly List<teamDescriptor.itemDescriptor> m_managerCartas = new List<teamDescriptor.itemDescriptor>();
    private int m_pagTotalesItems;
    private int m_pageItems = 0;
    /// <summary>
    /// Set by updatePlayer after any slot edit and cleared by sendPlayer, so the server is only
    /// told about players whose slots changed.
    /// </summary>
    private bool player_changed = false;
    /// <summary>
    /// Player whose edits are still unsent; sendPlayer is called for this index, not m_current, so
    /// a pending change is posted before the selection moves on.
    /// </summary>
    private int m_last_player_selected;

    /// <summary>
    /// Inventory or slot clip being dragged; set by onDrag handlers and cleared in Update once
    /// newRoot reports the drag has ended.
    /// </summary>
    public newCharacter itemDragged;

    private static equiparGC m_instance = null;
    public static equiparGC instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Publishes the live screen so the static refreshPlayers can reach it; OnDestroy clears it
    /// again, so refreshPlayers does nothing while the screen is closed.
    /// </summary>
    void Awake()
    {
        m_instance = this;
    }
    public override void OnDestroy()
    {
        m_instance = null;
        base.OnDestroy();
    }

    /// <summary>
    /// Builds the screen once its clips exist. Child lookups must come first, because every handler
    /// below closes over those fields. getCards must run before the card tab can be paged.
    /// </summary>
    public void onFrame0()
    {
        mainGC.showedWindow = this;
        mc_Pestanas = getChildByName("mcPestanas") as newSprite;
        mc_Items = getChildByName("mcPestanas.mcItems") as newSprite;
        mc_Cartas = getChildByName("mcPestanas.mcCartas") as newSprite;
        mc_objetosUsados = getChildByName("mc_objetosUsados") as newSprite;
        mc_Vender = getChildByName("mcVender") as newSprite;
        bot_CartasManager = getChildByName("mcPestanas.botCartasManager");
        bot_Equipacion = getChildByName("mcPestanas.botEquipacion");
        bot_PaginadorIzquierdo_Items = getChildByName("mcPestanas.mcItems.botPaginadorIzquierdo");
        bot_PaginadorDerecho_Items = getChildByName("mcPestanas.mcItems.botPaginadorDerecho");
        bot_PaginadorIzquierdo_Cards = getChildByName("mcPestanas.mcCartas.botPaginadorIzquierdo");
        bot_PaginadorDerecho_Cards = getChildByName("mcPestanas.mcCartas.botPaginadorDerecho");

        // The two tab buttons toggle each other: each tab disables its own button so only the
        // other tab can be chosen.
        bot_CartasManager.onRelease = delegate
        {
            showItems(false);
        };
        bot_Equipacion.onRelease = delegate
        {
            showItems(true);
        };
        bot_Equipacion.enable = false;


        // Paging only moves the index. The draw methods clamp it to the last valid page, and the
        // control updates disable the arrow at either end.
        bot_PaginadorIzquierdo_Items.onRelease = delegate
        {
            m_pageItems--;
            updateControlsPageItems();
            updateItemsVisual();
        };
        bot_PaginadorDerecho_Items.onRelease = delegate
        {
            m_pageItems++;
            updateControlsPageItems();
            updateItemsVisual();
        };
        bot_PaginadorIzquierdo_Cards.onRelease = delegate
        {
            m_pageCartas--;
            updateControlsPageCards();
            updateCartasVisual();
        };
        bot_PaginadorDerecho_Cards.onRelease = delegate
        {
            m_pageCartas++;
            updateControlsPageCards();
            updateCartasVisual();
        };
        // The card tab starts hidden, so its arrows stay off until showItems(false) recomputes
        // them.
        bot_PaginadorIzquierdo_Cards.enable = false;
        bot_PaginadorDerecho_Cards.enable = false;

        // An equipped slot clip mcObjetoN sits three levels under mcJugadorSeleccionado, while an
        // inventory clip sits three levels under mc_Pestanas. Drops that start in the inventory
        // itself are ignored, and anything else is unequipped. The slot index comes from the name:
        // "mcObjeto3".Substring(8) is "3".
        mc_Pestanas.onDrop = delegate (newCharacter _dest, newCharacter _source)
        {
            if (_source.parent.parent.parent != mc_Pestanas)
            {
                dropItemOnPestanas
                    ((teamDescriptor.itemDescriptor)_source.userValue,
                    int.Parse(_source.name.Substring(8)));
            }
        };
        mc_Vender.onDrop = onDropVender;

        getCards();

        // Assigning m_current to the panel's userValue selects which player it displays; tooltips
        // are switched off for this large panel.
        playerGC player = getChildByName("mcJugadorSeleccionado") as playerGC;
        player.userValue = m_current;
        m_last_player_selected = m_current;
        player.onShowToolTip = null;

        mc_Pestanas.gotoAndStop(0);

        getChildByName("mcPuntosTalento.txtPuntosTalento").text =
            Stats.currentTeam.talPoints.ToString();
        // After the talent popup closes, the panel's value is set to null and then back to the
        // same index, so it is assigned afresh even though the player has not changed.
        getChildByName("mcPuntosTalento.botAsignarTalento").onPress = delegate (newCharacter _this)
        {
            newRoot.loadMovie("asignarTalento",
                delegate (newCharacter _popup)
                {
                    _popup.onUnload = delegate
                    {
                        player.userValue = null;
                        player.userValue = m_current;
                    };
                }, mainGC.mc_contenedorPopup);
        };

        // Flattens the panel to z = 0 before the 3D model is attached under it.
        Vector3 pos = player.transform.position;
        pos.z = 0;
        player.transform.position = pos;
        newObject3DGC p3d = player.getChildByName("mcImagenJugador") as newObject3DGC;
        // Spawns a copy of the selected player's model at 150 times scale; roster thumbnails use
        // 50. One of two idle animations is picked at random.
        p3d.gameObject3d =
            Instantiate(Stats.currentTeam.players[m_current].gameObject) as GameObject;
        p3d.transform.localScale = Vector3.one * 150;
        p3d.play = UnityEngine.Random.value > 0.5f ? "IdleRelax02" : "IdleRelax";

        updatePlayerPage();
        getChildByName("mcPlantilla.botPaginadorIzquierda").onRelease = delegate
        {
            m_playerIdx--;
            updatePlayerPage();
        };
        getChildByName("mcPlantilla.botPaginadorDerecha").onRelease = delegate
        {
            m_playerIdx++;
            updatePlayerPage();
        };
        // Dropping on the player background picks a slot automatically. Clothing goes through
        // dropItemOnPlayer with no target slot, and a card passes its id, which is its userValue.
        getChildByName("mcFondoJugador").onDrop = delegate (newCharacter _dest, newCharacter _source)
        {
            if (_source.parent.parent == mc_Items)
            {
                dropItemOnPlayer((teamDescriptor.itemDescriptor)_source.userValue, m_current);
            }
            else if (_source.parent.parent == mc_Cartas)
            {
                dropCardOnPlayer((int)_source.userValue, m_current);
            }
        };
        // Posts any unsent slot edits for the last selected player when the screen closes.
        onUnload = delegate
        {
            if (player_changed)
            {
                sendPlayer(m_last_player_selected, Stats.currentTeam.players[m_last_player_selected].id);
            }
        };
        // The first draw needs slots before items: updateItemsVisual calls updateInUseSlots again
        // anyway, and the card tab starts hidden.
        updateInUseSlots();
        updateItemsVisual();
        updateControlsPageItems();
        mc_Cartas.visible = false;
    }

    /// <summary>
    /// Redraws after a slot edit. The panel value is reset to refresh its slot clips, and
    /// TeamRenderer rebuilds the player's look. Its callback then swaps in new models for the
    /// roster thumbnail showing that player, if one is on the current page, and for the large
    /// panel. Finally it marks the team as having unsent changes.
    /// </summary>
    public void updatePlayer(int _idPlayer)
    {
        getChildByName("mcJugadorSeleccionado").userValue = null;
        getChildByName("mcJugadorSeleccionado").userValue = m_current;
        TeamRenderer.updatePlayer(Stats.currentTeam, _idPlayer, delegate
        {
            for (int i = 0; i < 5; i++)
            {
                // Same wrap-around mapping as updatePlayerPage, so thumbnail i shows player (i +
                // m_playerIdx) mod team size.
                int pos = (i + m_playerIdx) % Stats.currentTeam.players.Length;
                if (pos == _idPlayer)
                {
                    newObject3DGC p3d =
                        getChildByName("mcPlantilla.mcJugador3D" + i) as newObject3DGC;
                    p3d.gameObject3d =
                        Instantiate(Stats.currentTeam.players[pos].gameObject) as GameObject;
                    p3d.transform.localScale = Vector3.one * 50;
                }
                if (_idPlayer == m_current)
                {
                    newObject3DGC p3d =
                        getChildByName("mcJugadorSeleccionado.mcImagenJugador") as newObject3DGC;
                    p3d.gameObject3d =
                        Instantiate(Stats.currentTeam.players[m_current].gameObject) as GameObject;
                    p3d.transform.localScale = Vector3.one * 150;
                }
            }
        });
        player_changed = true;
    }
    /// <summary>
    /// Re-wires the seven worn slot clips after any change, using the item each clip currently
    /// holds. Slots 0 and 1 behave differently from 2 to 6: they cannot be dragged, and once filled
    /// they accept only cards, and only while the card tab is open.
    /// </summary>
    public void updateInUseSlots()
    {
        for (int i = 0; i < 7; i++)
        {
            newCharacter item = getChildByName("mcJugadorSeleccionado.mcObjetosUsados.mcObjeto" + i);
            teamDescriptor.itemDescriptor itm = (teamDescriptor.itemDescriptor)item.userValue;
            if (itm != null)
            {
                if (itm.id != 0)
                {
                    // A slot whose item has one use or fewer left, and is not unlimited (-1),
                    // becomes clickable. The click opens the renovacion popup with the item id and
                    // the slot index parsed from the clip name.
                    if (itm.uses != -1 && itm.uses <= 1)
                    {
                        item.onRelease = delegate (newCharacter _this)
                        {
                            renovacionGC.m_selected = ((teamDescriptor.itemDescriptor)item.userValue).id;
                            renovacionGC.m_slot = int.Parse(_this.name.Substring(8));
                            newRoot.loadMovie("renovacion", null, mainGC.mc_contenedorPopup);
                        };
                    }
                    else
                    {
                        item.onRelease = null;
                    }

                    // Only slots 2 to 6 may be dragged out, to another slot, to the inventory or
                    // to the sell area. Dragging hides the stack marker mcPila on the dragged
                    // clip.
                    if (i > 1)
                    {
                        item.onDrag = delegate (ref newCharacter _this)
                        {
                            itemDragged = _this;
                            Utils.activeRecursive(_this.transform.FindChild("mcPila").gameObject, false);
                        };
                    }
                    else
                    {
                        item.onDrag = null;
                    }
                }
                else
                {
                    // An emptied slot keeps no handler of the item it held.
                    item.onRelease = null;
                    item.onDrag = null;
                }
            }
            // A filled slot 0 or 1 takes card drops, which only matter for card 10003, only while
            // cards are shown. Otherwise it refuses drops entirely. Every other slot, and an empty
            // slot 0 or 1, accepts clothing from the inventory or another slot, but nothing from
            // the card panel.
            if (itm != null && itm.id != 0 && i < 2)
            {
                if (mc_Cartas.visible)
                {
                    item.onDrop = delegate (newCharacter _dest, newCharacter _source)
                    {
                        dropCardOnSlot((int)_source.userValue,
                            int.Parse(_dest.name.Substring(8)));
                    };
                }
                else
                {
                    item.onDrop = null;
                }
            }
            else
            {
                item.onDrop = delegate (newCharacter _dest, newCharacter _source)
                {
                    if (_source.parent.parent != mc_Cartas)
                    {
                        dropItemOnSlot
                            (
                            _source,
                            int.Parse(_dest.name.Substring(8))
                            );
                    }
                };
            }
        }
    }

    /// <summary>
    /// Handles rotating the model and highlighting the sell area each frame.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Holding the button over empty space, with no clip focused and no drag in progress,
            // rotates the large model. Each frame's horizontal mouse movement turns it by the same
            // number of degrees the other way about Y. For example, moving 12 pixels right turns
            // it by -12 degrees.
            if (newRoot.mouseFocus == null && !newRoot.isDragging)
            {
                if (!m_bRotating)
                {
                    m_bRotating = true;
                    m_posRot = Input.mousePosition;
                }
                else
                {
                    float diffX = Input.mousePosition.x - m_posRot.x;
                    if (diffX != 0)
                    {
                        m_posRot = Input.mousePosition;

                        newObject3DGC p3d =
                            getChildByName("mcJugadorSeleccionado.mcImagenJugador") as newObject3DGC;
                        p3d.transform.localRotation *= Quaternion.Euler(0, -diffX, 0);
                    }
                }
            }
        }
        else
        {
            m_bRotating = false;
        }
        // Clears itemDragged one frame after newRoot stops dragging, so drop handlers have already
        // run with it set.
        if (newRoot.isDragging == false && itemDragged != null)
        {
            onReleaseDrag();
        }
        if (mc_Vender != null)
        {
            if (newRoot.isDragging)
            {
                // While a drag is in progress, the sell area grows to 110% for inventory items and
                // stays at normal size for worn items, which cannot be sold.
                if (itemDragged != null)
                {
                    if (itemDragged.parent.name == "mcObjetosUsados")
                    {
                        mc_Vender.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else
                    {
                        mc_Vender.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                    }
                }
            }
            else
            {
                mc_Vender.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
    private bool m_bRotating = false;
    private Vector3 m_posRot;
    /// <summary>
    /// First roster index shown in the five-thumbnail strip; wraps around in updatePlayerPage.
    /// </summary>
    private int m_playerIdx = 0;

    /// <summary>
    /// Wraps m_playerIdx to the other end of the roster, then fills the five thumbnails. With 8
    /// players and m_playerIdx 6, they show players 6, 7, 0, 1 and 2. A team with fewer than five
    /// players repeats entries.
    /// </summary>
    private void updatePlayerPage()
    {
        if (m_playerIdx > Stats.currentTeam.players.Length - 1)
        {
            m_playerIdx = 0;
        }
        if (m_playerIdx < 0)
        {
            m_playerIdx = Stats.currentTeam.players.Length - 1;
        }
        for (int i = 0; i < 5; i++)
        {
            newObject3DGC p3d;
            playerGC player = getChildByName("mcPlantilla.mcJugador" + i) as playerGC;
            player.userValue = ((i + m_playerIdx) % Stats.currentTeam.players.Length);
            // Choosing a different thumbnail rebuilds the large model and the slot and inventory
            // views. It sends the previously selected player's pending slots first, and only then
            // records the new player as the one whose edits are unsent.
            player.onRelease = delegate (newCharacter _this)
            {
                if (m_current != (int)_this.userValue)
                {
                    m_current = (int)_this.userValue;
                    p3d =
                        getChildByName("mcJugadorSeleccionado.mcImagenJugador") as newObject3DGC;
                    p3d.gameObject3d =
                        Instantiate(Stats.currentTeam.players[m_current].gameObject) as GameObject;
                    p3d.transform.localScale = Vector3.one * 150;
                    p3d.play = UnityEngine.Random.value > 0.5f ? "IdleRelax02" : "IdleRelax";
                    getChildByName("mcJugadorSeleccionado").userValue = m_current;
                    updateInUseSlots();
                    updateItemsVisual();
                    updateControlsPageItems();
                    if (player_changed)
                    {
                        sendPlayer(m_last_player_selected, Stats.currentTeam.players[m_last_player_selected].id);
                    }
                    m_last_player_selected = m_current;
                }
            };
            p3d = getChildByName("mcPlantilla.mcJugador3D" + i) as newObject3DGC;
            p3d.gameObject3d = Instantiate
                (Stats.currentTeam.players[(int)player.userValue].gameObject) as GameObject;
            p3d.transform.localScale = Vector3.one * 50;
            p3d.play = UnityEngine.Random.value > 0.5f ? "IdleRelax02" : "IdleRelax";
        }
    }
    /// <summary>
    /// Chooses the slot for a clothing item and places it. Each type owns fixed slots: type 0 has 0
    /// and 1, type 3 has 2 and 3, type 2 has 4 and 5, and type 1 has 6. A requested slot outside
    /// the item's own pair is discarded and a slot is picked automatically. Ids with no clothing
    /// descriptor do nothing.
    /// </summary>
    private void dropItemOnPlayer(teamDescriptor.itemDescriptor _item, int _idPlayer,
        int _slot = -1, int _fromSlot = -1)
    {
        clothDescriptor? dress = clothDescriptor.getByID(_item.id);
        int slot = _slot;
        if (dress != null)
        {
            if (slot != -1)
            {
                switch (dress.Value.type)
                {
                    case 0:
                        if (slot != 0 && slot != 1)
                        {
                            slot = -1;
                        }
                        break;
                    case 3:
                        if (slot != 2 && slot != 3)
                        {
                            slot = -1;
                        }
                        break;
                    case 2:
                        if (slot != 4 && slot != 5)
                        {
                            slot = -1;
                        }
                        break;
                    case 1:
                        if (slot != 6)
                        {
                            slot = -1;
                        }
                        break;
                }
            }
            // Automatic choice takes the first empty slot of the pair. When both are full, types 3
            // and 2 replace the first slot of their pair (2 or 4) and type 1 always replaces 6.
            // Type 0 gives up instead, so a full pair 0–1 refuses further items.
            if (slot == -1)
            {
                switch (dress.Value.type)
                {
                    case 0:
                        if (Stats.currentTeam.players[_idPlayer].slots[0].id == 0)
                        {
                            slot = 0;
                        }
                        else if (Stats.currentTeam.players[_idPlayer].slots[1].id == 0)
                        {
                            slot = 1;
                        }
                        else
                        {
                            slot = -1;
                        }
                        break;
                    case 3:
                        if (Stats.currentTeam.players[_idPlayer].slots[2].id == 0)
                        {
                            slot = 2;
                        }
                        else if (Stats.currentTeam.players[_idPlayer].slots[3].id == 0)
                        {
                            slot = 3;
                        }
                        else
                        {
                            slot = 2;
                        }
                        break;
                    case 2:
                        if (Stats.currentTeam.players[_idPlayer].slots[4].id == 0)
                        {
                            slot = 4;
                        }
                        else if (Stats.currentTeam.players[_idPlayer].slots[5].id == 0)
                        {
                            slot = 5;
                        }
                        else
                        {
                            slot = 4;
                        }
                        break;
                    case 1:
                        slot = 6;
                        break;
                }
            }

            if (slot != -1)
            {
                // Slots 0 and 1 ask for confirmation before placing, once even with both empty.
                if (slot == 0 || slot == 1)
                {
                    // Placing into slot 0 or 1 waits for the player to accept message 10081;
                    // cancelling only logs. If both slots were already full, no popup appears and
                    // nothing is placed.
                    if (Stats.currentTeam.players[_idPlayer].slots[0].id == 0)
                    {
                        popupGC.instance.showPopup(popupGC.Mode.AceptarCancelar,
                            newLocalization.getTextByID(10081),
                            _this =>
                            {
                                ponerObjeto(_idPlayer, slot, _item, _fromSlot);
                            },
                            _this =>
                            {
                                MyDebug.Log("Se pulso cancelar");
                            });
                    }
                    else if (Stats.currentTeam.players[_idPlayer].slots[1].id == 0)
                    {
                        popupGC.instance.showPopup(popupGC.Mode.AceptarCancelar,
                            newLocalization.getTextByID(10081),
                            _this =>
                            {
                                ponerObjeto(_idPlayer, slot, _item, _fromSlot);
                            },
                            _this =>
                            {
                                MyDebug.Log("Se pulso cancelar");
                            });
                    }
                }
                else
                {
                    ponerObjeto(_idPlayer, slot, _item, _fromSlot);
                }
            }
        }
    }

    /// <summary>
    /// Puts _item into slot, either from the inventory (_fromSlot -1) or by swapping two worn
    /// slots. Inventory placement first returns an occupied slot's item to the inventory and
    /// removes its effect, unless bDestruir is set, in which case the old item is simply
    /// overwritten. It then takes one unit out of the inventory and applies the new item's effect.
    /// Effects are applied unless uses is 0.
    /// </summary>
    public void ponerObjeto(int _idPlayer, int slot, teamDescriptor.itemDescriptor _item, int _fromSlot = -1, bool bDestruir = false)
    {
        clothDescriptor? dress = clothDescriptor.getByID(_item.id);

        if (Stats.currentTeam.players[_idPlayer].slots[slot].id != 0 && !bDestruir && _fromSlot == -1)
        {
            teamDescriptor.itemDescriptor clonedItem = Stats.currentTeam.players[_idPlayer].slots[slot].clone();
            Stats.currentTeam.addCloth(clonedItem);
            clothDescriptor? dressslot = clothDescriptor.getByID(clonedItem.id);

            if (clonedItem.uses == -1 || clonedItem.uses != 0)
            {
                Stats.currentTeam.players[_idPlayer].aplicarObjeto(dressslot, true);
            }
        }

        if (_fromSlot == -1)
        {

            Stats.currentTeam.extractCloth(_item.clone());
            Stats.currentTeam.players[_idPlayer].slots[slot] =
                _item.clone();

            if (_item.uses == -1 || _item.uses != 0)
            {
                Stats.currentTeam.players[_idPlayer].aplicarObjeto(dress, false);
            }
        }
        else //de slot a slot
        {
            // Slot-to-slot moves only swap the two entries. Inventory and effects are untouched,
            // and an empty target slot just moves the item.
            teamDescriptor.itemDescriptor temp;
            temp = Stats.currentTeam.players[_idPlayer].slots[slot];
            Stats.currentTeam.players[_idPlayer].slots[slot] =
                Stats.currentTeam.players[_idPlayer].slots[_fromSlot];
            Stats.currentTeam.players[_idPlayer].slots[_fromSlot] = temp;
        }
        // Redraw order matters: updatePlayer marks the change as unsent, and the later calls
        // rebuild slots, inventory and paging from the edited data.
        updatePlayer(m_current);
        updateInUseSlots();
        updateItemsVisual();
        updateControlsPageItems();
    }

    /// <summary>
    /// Cards only act when a card with id 10003 is dropped while slot 0 or 1 holds an item; it
    /// opens the quitarTatoo popup. Any other card, or empty slots, do nothing. _slot is not read.
    /// </summary>
    private void dropCardOnPlayer(int _id, int _idPlayer, int _slot = -1)
    {

        bool hasTattoo = Stats.currentTeam.players[_idPlayer].slots[0].id != 0 ||
            Stats.currentTeam.players[_idPlayer].slots[1].id != 0;
        if (_id == 10003 && hasTattoo)
        {
            newRoot.loadMovie("quitarTatoo", null, mainGC.mc_contenedorPopup);
        }
    }

    private void dropCardOnSlot(int _id, int _slot)
    {
        bool hasTattoo = Stats.currentTeam.players[m_current].slots[0].id != 0 ||
            Stats.currentTeam.players[m_current].slots[1].id != 0;
        if (_id == 10003 && hasTattoo)
        {
            newRoot.loadMovie("quitarTatoo", null, mainGC.mc_contenedorPopup);
        }
    }

    /// <summary>
    /// Clips inside mcObjetosUsados are worn slots, so their index is parsed from the name and the
    /// drop becomes a swap. Inventory clips keep fromSlot at -1 and are equipped from stock.
    /// </summary>
    private void dropItemOnSlot(newCharacter _source, int _idSlot)
    {
        int fromSlot = -1;
        if (_source.parent.name == "mcObjetosUsados")
        {
            fromSlot = int.Parse(_source.name.Substring(8));
        }
        dropItemOnPlayer((teamDescriptor.itemDescriptor)_source.userValue, m_current,
            _idSlot, fromSlot);
        updateInUseSlots();
        updateItemsVisual();
        updateControlsPageItems();
    }
    /// <summary>
    /// Unequips slot _idSlot of the current player. The effect is removed with aplicarObjeto(…,
    /// true) unless uses is 0, a copy goes back into the inventory, and the slot is emptied in
    /// place.
    /// </summary>
    private void dropItemOnPestanas(teamDescriptor.itemDescriptor _item, int _idSlot)
    {
        clothDescriptor? dress = clothDescriptor.getByID(_item.id);

        if (_item.uses == -1 || _item.uses != 0)
        {
            Stats.currentTeam.players[m_current].aplicarObjeto(dress, true);
        }
        Stats.currentTeam.addCloth(Stats.currentTeam.players[m_current].slots[_idSlot].clone());
        Stats.currentTeam.players[m_current].slots[_idSlot].clean();
        updatePlayer(m_current);
        updateInUseSlots();
        updateItemsVisual();
        updateControlsPageItems();
    }

    /// <summary>
    /// Switches tabs. Each branch shows one panel and frame, disables the other tab's arrows, and
    /// recomputes its own arrows. updateInUseSlots runs last because slot drop rules depend on
    /// mc_Cartas.visible.
    /// </summary>
    public void showItems(bool bItems = true)
    {
        if (bItems)
        {
            mc_Items.visible = true;
            bot_Equipacion.enable = false;
            bot_CartasManager.enable = true;
            mc_Pestanas.gotoAndStop(0);
            updateItemsVisual();
            bot_PaginadorIzquierdo_Cards.enable = false;
            bot_PaginadorDerecho_Cards.enable = false;
            mc_Cartas.visible = false;
            updateControlsPageItems();

        }
        else
        {
            mc_Cartas.visible = true;
            bot_Equipacion.enable = true;
            bot_CartasManager.enable = false;
            mc_Pestanas.gotoAndStop(1);
            updateCartasVisual();
            bot_PaginadorIzquierdo_Items.enable = false;
            bot_PaginadorDerecho_Items.enable = false;
            mc_Items.visible = false;
            updateControlsPageCards();
        }
        updateInUseSlots();
    }

    /// <summary>
    /// Ceiling-divides the clothing count by 12 and enables arrows for the current page. For
    /// example, 25 items give 3 pages, 24 give 2, and 0 gives 0, which disables both arrows. Middle
    /// pages keep both arrows on from the initial enable.
    /// </summary>
    public void updateControlsPageItems()
    {
        if (Stats.currentTeam.clothes.Count % 12 == 0)
        {
            m_pagTotalesItems = (Stats.currentTeam.clothes.Count / 12);
        }
        else
        {
            m_pagTotalesItems = (Stats.currentTeam.clothes.Count / 12) + 1;
        }
        bot_PaginadorIzquierdo_Items.enable = true;
        bot_PaginadorDerecho_Items.enable = true;
        if (m_pagTotalesItems <= 1)
        {
            bot_PaginadorIzquierdo_Items.enable = false;
            bot_PaginadorDerecho_Items.enable = false;
        }
        else if (m_pageItems + 1 == m_pagTotalesItems)
        {
            bot_PaginadorIzquierdo_Items.enable = true;
            bot_PaginadorDerecho_Items.enable = false;
        }
        else if (m_pageItems == 0)
        {
            bot_PaginadorIzquierdo_Items.enable = false;
            bot_PaginadorDerecho_Items.enable = true;
        }
    }
    /// <summary>
    /// Same paging rule as the clothing tab with 8 cards per page: 17 cards give 3 pages.
    /// </summary>
    private void updateControlsPageCards()
    {
        if (m_managerCartas.Count % 8 == 0)
        {
            m_pagTotalesCartas = (m_managerCartas.Count / 8);
        }
        else
        {
            m_pagTotalesCartas = (m_managerCartas.Count / 8) + 1;
        }
        bot_PaginadorIzquierdo_Cards.enable = true;
        bot_PaginadorDerecho_Cards.enable = true;
        if (m_pagTotalesCartas <= 1)
        {
            bot_PaginadorIzquierdo_Cards.enable = false;
            bot_PaginadorDerecho_Cards.enable = false;
        }
        else if (m_pageCartas + 1 == m_pagTotalesCartas)
        {
            bot_PaginadorIzquierdo_Cards.enable = true;
            bot_PaginadorDerecho_Cards.enable = false;
        }
        else if (m_pageCartas == 0)
        {
            bot_PaginadorIzquierdo_Cards.enable = false;
            bot_PaginadorDerecho_Cards.enable = true;
        }
    }

    public void updateItemsVisual()
    {
        // A page left past the end (its last item sold or worn) falls back to the last page.
        m_pageItems = Math.Min(m_pageItems, Math.Max(0, (Stats.currentTeam.clothes.Count - 1) / 12));
        for (int i = 0; i < 12; i++)
        {
            newCharacter item = getChildByName("mcPestanas.mcItems.mcObjetoIndicador" + i);
            // Indicator i on page p shows clothes[p*12 + i]; indicators past the end are hidden
            // along with their counters.
            int pos = (m_pageItems * 12) + i;

            if (Stats.currentTeam != null)
            {
                objectGC obj = item.getChildByName("mcObjeto") as objectGC;
                if (pos < Stats.currentTeam.clothes.Count)
                {
                    obj.visible = true;
                    // The indicator's userValue is the team's itemDescriptor itself, which the
                    // drop handlers cast back and pass to dropItemOnPlayer.
                    obj.userValue = Stats.currentTeam.clothes[pos];
                    counterGC counter = item.getChildByName("mcCounter") as counterGC;
                    counter.value = Stats.currentTeam.clothes[pos].count;

                    obj.onDrag = delegate (ref newCharacter _this)
                    {
                        itemDragged = _this;
                        Utils.activeRecursive(_this.transform.FindChild("mcPila").gameObject, false);
                    };
                }
                else
                {
                    obj.visible = false;
                    counterGC counter = item.getChildByName("mcCounter") as counterGC;
                    counter.visible = false;
                }
            }
        }
        updateInUseSlots();
    }
    /// <summary>
    /// Ends a drag by dropping the reference to the dragged clip; called from Update.
    /// </summary>
    void onReleaseDrag()
    {
        if (itemDragged != null)
        {
            itemDragged = null;
        }
    }

    /// <summary>
    /// Places _item into _slot as if dropped from the inventory, so any item already there returns
    /// to the inventory first.
    /// </summary>
    public void refill(teamDescriptor.itemDescriptor _item, int _slot)
    {
        ponerObjeto(m_current, _slot, _item);
    }
    /// <summary>
    /// Draws 8 card indicators per page after clamping the page as updateItemsVisual does. A card's
    /// userValue is its id, an int, which dropCardOnSlot and onDropVender cast back.
    /// </summary>
    private void updateCartasVisual()
    {
        m_pageCartas = Math.Min(m_pageCartas, Math.Max(0, (m_managerCartas.Count - 1) / 8));
        for (int i = 0; i < 8; i++)
        {
            newCharacter item = getChildByName("mcPestanas.mcCartas.mcCartaIndicador" + i);
            int pos = (m_pageCartas * 8) + i;

            if (Stats.currentTeam != null)
            {
                cardGC card = item.getChildByName("mcCarta") as cardGC;
                if (pos < m_managerCartas.Count)
                {
                    card.visible = true;
                    // An empty drag handler so the card can be dragged; it does not set
                    // itemDragged.
                    card.onDrag = delegate (ref newCharacter _this)
                    {
                    };
                    card.userValue = m_managerCartas[pos].id;
                    counterGC counter = item.getChildByName("mcCounter") as counterGC;
                    counter.value = m_managerCartas[pos].count;
                }
                else
                {
                    card.visible = false;
                    counterGC counter = item.getChildByName("mcCounter") as counterGC;
                    counter.visible = false;
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds m_managerCartas from the team's cards, keeping entries whose descriptor exists and
    /// has type 2 and skipping ids with no descriptor. Nothing changes while no team is loaded.
    /// </summary>
    public void getCards()
    {

        if (Stats.currentTeam != null)
        {
            m_managerCartas.Clear();
            for (int i = 0; i < Stats.currentTeam.cards.Count; i++)
            {
                teamDescriptor.itemDescriptor item = Stats.currentTeam.cards[i];
                cardDescriptor? card = cardDescriptor.getByID(item.id);
                if (card != null)
                {
                    int type = card.Value.type;
                    if (type == 2)
                    {
                        m_managerCartas.Add(item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sells what is dropped on the sell area, one unit at a time, after first posting any unsent
    /// slot edits. Worn items only show message 10180. Cards are sold by id with count 1. Clothing
    /// is sold under the category whose value is its type plus 3, so type 2 maps to 5. Items with
    /// no clothing descriptor are ignored.
    /// </summary>
    public void onDropVender(newCharacter _this, newCharacter _source)
    {
        if (player_changed)
        {
            sendPlayer(m_last_player_selected, Stats.currentTeam.players[m_last_player_selected].id);
        }
        if (_source.parent.name == "mcObjetosUsados")
        {
            popupGC.instance.showPopup(popupGC.Mode.Aceptar,
                newLocalization.getTextByID(10180),
                null,
                _t2 => { MyDebug.Log("Se pulso aceptar"); });
        }
        else
        {
            //ver si es carta
            if (_source is cardGC)
            {
                confirmarCompraVentaGC.sell(
                confirmarCompraVentaGC.Types.Cards,
                new teamDescriptor.itemDescriptor { id = (int)_source.userValue, count = 1 }, 1);
            }
            else
            {

                teamDescriptor.itemDescriptor item =
                    (teamDescriptor.itemDescriptor)_source.userValue;
                clothDescriptor? dress = clothDescriptor.getByID(item.id);
                if (dress != null)
                {
                    int index = dress.Value.type;
                    confirmarCompraVentaGC.sell(
                        (confirmarCompraVentaGC.Types)(index + 3),
                    (teamDescriptor.itemDescriptor)item, 1);
                }
            }
        }
    }
    /// <summary>
    /// Posts a player's seven slots to vestir.jsp. Slot i goes under name_values[i], so slot 0 is
    /// sent as slot7 and slot 3 as slot1. Each value is the item id when uid is 0 and otherwise the
    /// negated uid; for example uid 42 is sent as -42.
    /// </summary>
    public void sendPlayer(int numJugador, int idJugador)
    {
        mainGC.showLoading = true;
        WWWForm _posts = new WWWForm();
        _posts.AddField("jugador_id", idJugador);

        string[] name_values = { "slot7", "slot6", "slot2", "slot1", "slot4", "slot3", "slot5" };

        for (int i = 0; i < 7; i++)
        {
            if (Stats.currentTeam.players[numJugador].slots[i].uid == 0)
            {
                _posts.AddField(name_values[i], Stats.currentTeam.players[numJugador].slots[i].id);
            }
            else
            {
                _posts.AddField(name_values[i], -Stats.currentTeam.players[numJugador].slots[i].uid);
            }
        }


        // On failure, the error code is formatted into message 10188 and accepting it resets the
        // game. Success only hides the loading indicator.
        newWSDaemon.callWS("/publicWS/vestir.jsp",
                _res =>
                {
                    mainGC.showLoading = false;
                },
                (_ret, _msg) =>
                {
                    mainGC.showLoading = false;
                    popupGC.instance.showPopup(popupGC.Mode.Aceptar,
                    string.Format(newLocalization.getTextByID(10188), _ret),
                    _chr =>
                    {
                        mainGC.resetGame(true);
                    },
                    null);
                },
                _posts);
        // The flag is cleared as soon as the request is sent, not when the server answers.
        player_changed = false;
    }

    /// <summary>
    /// Lets other screens redraw the roster strip and the selected player; it does nothing if the
    /// screen is not open.
    /// </summary>
    public static void refreshPlayers()
    {
        if (instance != null)
        {
            instance.updatePlayerPage();
            instance.updatePlayer(m_current);
        }
    }

    /// <summary>
    /// Reloads the card list every time, but redraws cards, paging and slots only while the card
    /// tab is visible; showItems(false) redraws it otherwise.
    /// </summary>
    public void refreshCards()
    {
        getCards();
        Debug.Log("mc_Cartas.visible " + mc_Cartas.visible);
        if (mc_Cartas.visible)
        {
            updateCartasVisual();
            updateControlsPageCards();
            updateInUseSlots();
        }
    }

    /// <summary>
    /// Runs the same redraw sequence as after equipping, which also marks the current player as
    /// having unsent changes.
    /// </summary>
    public void refreshALL()
    {
        updatePlayer(m_current);
        updateInUseSlots();
        updateItemsVisual();
        updateControlsPageItems();
    }
}
