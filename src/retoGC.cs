/*
 * Fills the pre-match screen shown between accepting a challenge and the match. onFrame0 takes the
 * home side from Stats and the visiting side from inicioGC.currentChallenger and
 * currentTeamChallenger, and picks the frame and title from inicioGC.challengeInfo. Both buttons
 * start disabled and are enabled only once the visitor's logo has loaded. The setup runs inside
 * one try block, so any exception is logged and the rest of the setup is skipped.
 */
using System;
using UnityEngine;

public class retoGC : newSprite {

    private static retoGC m_instance = null;
    public static retoGC instance { get { return m_instance; } }
    /// <summary>
    /// Title for type 2 (tournament) matches, set by moduloDesafioGC or partidosGC before this
    /// screen loads.
    /// </summary>
    public static string tournamentName;

    //-------------------------------------------------------
    void Awake() {
        m_instance = this;
    }

    //-------------------------------------------------------
    public override void OnDestroy() {

        m_instance = null;
        base.OnDestroy();
    }

    //-------------------------------------------------------
    public void onFrame0() {
        // Hides the loading indicator that the accept button in moduloDesafioGC turned on.
        mainGC.showLoading = false;
        try {
            if (inicioGC.challengeInfo.m_tipo_partido == 2) {
                gotoAndStop(1);
            }
            else {
                gotoAndStop(0);
            }

            getChildByName("mcVelo").onRollOver = delegate(newCharacter _this) {
            };

            // Both latency displays are given 250 here and then hidden further down.
            getChildByName("mcLatenciaHome.txtLatencia").userValue = 250;
            getChildByName("mcLogoHome").texture = Stats.logoType;
            getChildByName("txtUsuarioHome").text = ((string)Stats.loginInfo["nickUsuario"]).ToUpper();
            // Reputation is stored in the login info as a string; it is parsed and narrowed to
            // ushort.
            getChildByName("mcReputacionHome").userValue = (ushort)int.Parse((string)Stats.loginInfo["reputacionUsuario"]);
            getChildByName("txtNombreEquipoHome").text = Stats.currentTeam.name;
            getChildByName("txtSobrenombreEquipoHome").text = Stats.currentTeam.nick;
            getChildByName("txtLevelHome").text = string.Format(newLocalization.getTextByID(10142), Stats.currentTeam.level);
            getChildByName("txtPwpHome").text = string.Format(newLocalization.getTextByID(10141), Stats.currentTeam.pwp / 100);

            getChildByName("mcLatenciaVisitante.txtLatencia").userValue = 250;
            getChildByName("txtUsuarioVisitante").text = inicioGC.currentChallenger.userName.ToUpper();
            getChildByName("mcReputacionVisitante").userValue = inicioGC.currentChallenger.rep;
            getChildByName("txtNombreEquipoVisitante").text = inicioGC.currentTeamChallenger.name;
            getChildByName("txtSobrenombreEquipoVisitante").text = inicioGC.currentTeamChallenger.nick;
            getChildByName("txtLevelVisitante").text = string.Format(newLocalization.getTextByID(10142), inicioGC.currentTeamChallenger.level);
            getChildByName("txtPwpVisitante").text = string.Format(newLocalization.getTextByID(10141), inicioGC.currentTeamChallenger.pwp / 100);

            getChildByName("mcLatenciaHome").visible = false;
            getChildByName("mcLatenciaVisitante").visible = false;

            string[] tipos = newLocalization.getTextByID(10084).Split(';');
            string[] duracion = newLocalization.getTextByID(10085).Split(';');

            // Type 2 shows the tournament name. Other types show the type and duration from the
            // localized lists, joined by " - ".
            getChildByName("txtTipoPartido").text = inicioGC.challengeInfo.m_tipo_partido == 2 ? tournamentName : (tipos[inicioGC.challengeInfo.m_tipo_partido] + " - " + duracion[inicioGC.challengeInfo.m_duracion]);

            newCharacter button = getChildByName("botCancelar");
            button.enable = false;
            button.onRelease = delegate(newCharacter _this) {
                CNetwork.getMessage<CMSGLobbyRejectMatch>().send(false);
                unloadMovie();
            };
            // When m_retador is 1, cancel moves to x = 419 and accept is hidden below, so this
            // side can only cancel.
            if (inicioGC.challengeInfo.m_retador == 1) {
                var p = button.transform.localPosition;
                p.x = 419f;

                button.transform.localPosition = p;
            }

            button = getChildByName("botAceptar");
            button.enable = false;
            button.onRelease = delegate(newCharacter _this) {
                // Accept disables itself so the accept message is sent only once.
                _this.enable = false;
                CNetwork.getMessage<CMSGLobbyAcceptMatch>().send(false);
            };
            if (inicioGC.challengeInfo.m_retador == 1) {
                button.visible = false;
            }

            getChildByName("mcLogoVisitante").loadURL("/equipos/publico/" + Utils.idToURL(inicioGC.currentChallenger.teamID) + ".png", delegate(Texture2D _txt, object _param) {
                // The callback runs later, outside the outer try, so it needs its own.
                try {
                    getChildByName("botAceptar").enable = true;
                    getChildByName("botCancelar").enable = true;
                }
                catch (Exception _ex) {
                    MyDebug.LogError("ERROR AL ACTIVAR LOS BOTONES DE retoGC " + _ex);
                }
            });
        }
        catch (Exception _ex) {
            MyDebug.LogError("ERROR " + _ex);
        }

    }

    //-------------------------------------------------------
    public void rechazarDesafio(chatUserInfo _info) {

        // Same filter as moduloDesafioGC.rechazarDesafio: a reject for a different user leaves the
        // screen open.
        if (_info != null && inicioGC.currentChallenger != null) {
            if (_info.userID != inicioGC.currentChallenger.userID) {
                return;
            }
        }

        unloadMovie();
    }
}
