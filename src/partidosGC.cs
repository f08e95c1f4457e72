/*
 * Drives the matches screen, which has two independent parts. A live board is polled from a web
 * service every 120 seconds and fills up to eight rows, mcPartido0 to mcPartido7. A paged list
 * shows three league opponents per page from Stats.currentTeam.ligueOpps. Each of its play-now
 * buttons sends a tournament invite when the opponent is in chat and advised. onFrame0 hides every
 * row and wires the buttons, and both it and Start set the poll time in the past so the first
 * Update polls at once.
 */
using System;
using UnityEngine;
using System.Xml;
/// <summary>
/// Carries the invite target and its title from fillMisPartidos to a play-now button through the
/// button's userValue.
/// </summary>
public class tournamentData {
    public uint userID;
    public string tournamentName;
}
public class partidosGC : newSprite {
    private static partidosGC m_instance = null;
    private int m_page = 0;

    public static partidosGC instance {
        get { return m_instance; }
    }

    /// <summary>
    /// Realtime seconds after which Update starts the next poll.
    /// </summary>
    float m_nextGamesInPlay;

    void Awake() {
        m_instance = this;
    }

    public override void OnDestroy() {
        m_instance = null;
        base.OnDestroy();
    }

    void Start() {
        // Moved 120 seconds back so the very next Update polls.
        m_nextGamesInPlay = Time.realtimeSinceStartup - 120;
        updatePage();
    }

    void Update() {
        if (Time.realtimeSinceStartup > m_nextGamesInPlay) {
            newWSDaemon.callWS("/publicWS/consultar_partidos_en_juego.jsp",
                delegate(string _res) {
                    // The reply can arrive after this screen has been destroyed; the instance
                    // check skips the UI work in that case.
                    if (m_instance != null) {
                        m_nextGamesInPlay = Time.realtimeSinceStartup + 120;
                        XmlDocument XmlContent = new XmlDocument();
                        XmlContent.LoadXml(_res.Trim()); //Cargamos los datos XML de la web
                        XmlNodeList lstPartidos = XmlContent.GetElementsByTagName("partida");
                        int idx = 0;
                        foreach (XmlNode node in lstPartidos) {
                            newCharacter item = getChildByName("mcPartido" + idx);

                            xmlTools.currentNode = node;
                            int puntos1 = xmlTools.Int("puntos1");
                            int puntos2 = xmlTools.Int("puntos2");
                            // The shown quarter is estado + 1, e.g. estado 0 shows "1".
                            item.getChildByName("txtCuarto").text = (xmlTools.Int("estado") + 1).ToString();
                            item.getChildByName("txtLocal").text = xmlTools.String("nombre1");
                            item.getChildByName("txtMarcadorLocal").text = puntos1.ToString();
                            item.getChildByName("txtVisitante").text = xmlTools.String("nombre2");
                            item.getChildByName("txtMarcadorVisitante").text = puntos2.ToString();
                            // Exactly one of the three markers shows: home lead, visitor lead or
                            // tie, e.g. 80 to 75 shows mcGanaLocal only.
                            item.getChildByName("mcMarcador.mcGanaLocal").visible = puntos1 > puntos2;
                            item.getChildByName("mcMarcador.mcGanaVisitante").visible = puntos1 < puntos2;
                            item.getChildByName("mcMarcador.mcEmpate").visible = puntos1 == puntos2;
                            item.visible = true;
                            idx++;
                            // Only rows 0 to 7 exist, so matches past the eighth are ignored.
                            if (idx == 8) {
                                break;
                            }
                        }

                    }
                },
                delegate(int _ret, string _res) {
                });

            // Set as soon as the call is issued so Update does not start a new request every frame
            // while waiting; a successful reply sets it again from its own arrival time.
            m_nextGamesInPlay = Time.realtimeSinceStartup + 120;
        }
    }

    public void onFrame0() {
        m_nextGamesInPlay = Time.realtimeSinceStartup - 120;

        getChildByName("botVerPartidosFinalizados").onRelease = delegate(newCharacter _this) {
            popupGC.instance.showPopup(
                popupGC.Mode.AceptarCancelar,
                newLocalization.getTextByID(10203),
                delegate(newCharacter _this1) {
                    // The link opened is the text of localized entry 10209, and only after the
                    // popup is accepted.
                    Utils.openURL(newLocalization.getTextByID(10209));
                },
                null
            );
        };

        getChildByName("mcVelo").onRollOver = delegate(newCharacter _this) {
        };

        getChildByName("botCerrar").onRelease = delegate(newCharacter _this) {
            unloadMovie();
        };
        for (int i = 0; i < 8; ++i) {
            getChildByName("mcPartido" + i).visible = false;
        }
        for (int i = 0; i < 3; ++i) {
            getChildByName("mcPartidoPendiente" + i).visible = false;
        }

        // The pager buttons only change m_page; updatePage clamps it and redraws the rows.
        getChildByName("botPaginadorIzquierdo").onRelease = delegate(newCharacter _this) {
            m_page--;
            updatePage();
        };
        getChildByName("botPaginadorDerecho").onRelease = delegate(newCharacter _this) {
            m_page++;
            updatePage();
        };

        //Mis partidos

        getChildByName("mcPartidoPendiente0.botJugarAhora").onRelease = delegate(newCharacter _this) {
            // The button's userValue is set by fillMisPartidos only when the opponent is online and
            // advised; the button is hidden otherwise.
            tournamentData _opp = _this.userValue as tournamentData;
            // The invite uses type 2 with 2 as its last value, the same values enviarDesafio sends
            // for a type 2 challenge without express; frame 1 of the challenge module is the
            // tournament variant.
            retoGC.tournamentName = _opp.tournamentName;
            moduloDesafioGC.instance.gotoAndStop(1);
            CNetwork.getMessage<CMSGLobbyInvite>().sendValues(_opp.userID, 2, 2);
            unloadMovie();
        };
        getChildByName("mcPartidoPendiente1.botJugarAhora").onRelease = delegate(newCharacter _this) {
            tournamentData _opp = _this.userValue as tournamentData;
            retoGC.tournamentName = _opp.tournamentName;
            moduloDesafioGC.instance.gotoAndStop(1);
            CNetwork.getMessage<CMSGLobbyInvite>().sendValues(_opp.userID, 2, 2);
            unloadMovie();
        };
        getChildByName("mcPartidoPendiente2.botJugarAhora").onRelease = delegate(newCharacter _this) {
            tournamentData _opp = _this.userValue as tournamentData;
            retoGC.tournamentName = _opp.tournamentName;
            moduloDesafioGC.instance.gotoAndStop(1);
            CNetwork.getMessage<CMSGLobbyInvite>().sendValues(_opp.userID, 2, 2);
            unloadMovie();
        };
    }

    /// <summary>
    /// _line is the row 0 to 2 to fill; _ligueR is one entry of ligueOpps.
    /// </summary>
    public void fillMisPartidos(int _line, LigueRival _ligueR) {

        newCharacter row = getChildByName("mcPartidoPendiente" + _line);
        row.visible = true;

        row.getChildByName("txtJornada").text = string.Format(newLocalization.getTextByID(11051), _ligueR.tourney_round);
        row.getChildByName("txtNombreTorneo").text = _ligueR.tourney_name;
        row.getChildByName("txtNombre").text = _ligueR.opponent_name + " " + _ligueR.opponent_nick;
        row.getChildByName("txtNombreUsuario").text = _ligueR.opponent_user_nick;
        row.getChildByName("mcIsologo").loadURL("/equipos/publico/" + Utils.idToURL((uint)_ligueR.opponent_id) + ".png");

        // The opponent is looked up in chat by team ID; a null result means they are not in chat.
        chatUserInfo opp = chatGC.getUserByTeamID((uint)_ligueR.opponent_id);

        // Play-now shows only for an opponent in chat who has the advised flag. The title is built
        // the same way moduloDesafioGC builds it for a received challenge.
        if (opp != null && opp.advised) {
            row.getChildByName("botJugarAhora").visible = true;

            tournamentData _data = new tournamentData();
            _data.userID = opp.userID;
            _data.tournamentName = opp.torneoName + " - " + string.Format(newLocalization.getTextByID(11050), opp.torneoRound);
            row.getChildByName("botJugarAhora").userValue = _data;
        }
        else {
            row.getChildByName("botJugarAhora").visible = false;
        }
    }

    public void updatePage() {
        if (m_page <= 0) {
            m_page = 0;
            getChildByName("botPaginadorIzquierdo").enable = false;
        }
        else {
            getChildByName("botPaginadorIzquierdo").enable = true;
        }
        // With 7 opponents, page 2 gives (2+1)*3 = 9 >= 7, so right is disabled, while page 1
        // gives 6 < 7, so right stays enabled.
        if ((m_page + 1) * 3 >= Stats.currentTeam.ligueOpps.Count) {
            getChildByName("botPaginadorDerecho").enable = false;
        }
        else {
            getChildByName("botPaginadorDerecho").enable = true;
        }

        // With 7 opponents on page 2: iFrom = 6 and limit = 7, so only row 0 is filled, with
        // opponent 6.
        int limit = Mathf.Min(3 * (m_page + 1), Stats.currentTeam.ligueOpps.Count);
        int iFrom = 3 * m_page;
        for (int i = iFrom; i < limit; ++i) {
            fillMisPartidos(i % 3, Stats.currentTeam.ligueOpps[i]);
        }

        // En la ultima pagina se ocultan las filas que quedan sin partido.
        if (limit == Stats.currentTeam.ligueOpps.Count) {
            // Continuing that example, rows 1 and 2 are hidden.
            for (int i = limit; i < 3 * (m_page + 1); ++i) {
                getChildByName("mcPartidoPendiente" + (i % 3)).visible = false;
            }
            // Snaps m_page to the last page index, e.g. (7 - 1) / 3 = 2. With no opponents,
            // integer division gives (0 - 1) / 3 = 0, so the page stays 0.
            m_page = ((Stats.currentTeam.ligueOpps.Count - 1) / 3);
        }

        Debug.Log("PAGE= " + m_page);
    }
}
