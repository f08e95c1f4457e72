/*
 * Shows an incoming challenge in a popup and sends outgoing invites. Incoming messages go through
 * the static recibirDesafio, which stores the message so that a popup created later can still show
 * it from onFrame0. rechazarDesafio clears the stored message and hides the popup. Accepting
 * fetches the challenger's team lineup and loads the "reto" screen, and cancelling sends a reject
 * message. The user shown comes from inicioGC.currentChallenger, not from the message, so the
 * popup stays hidden until that has been set.
 */
using UnityEngine;

public class moduloDesafioGC : newSprite {

    private static moduloDesafioGC m_instance = null;

    public static moduloDesafioGC instance { get { return m_instance; } }

    /// <summary>
    /// Static so a pending challenge outlives this popup being destroyed and created again.
    /// </summary>
    static CMSGLobbyChallengeMatch m_currentChalenge = null;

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
        // Hidden by default and shown again only when a stored challenge exists.
        visible = false;
        if (m_currentChalenge != null) {
            _recibirDesafio(m_currentChalenge);
        }
    }

    //-------------------------------------------------------
    public void enviarDesafio(ushort _tipo) {

        // fast becomes 1 when the express checkbox is checked and 2 otherwise; it stays 2 when no
        // inicioGC instance exists.
        ushort fast = 2;
        // Type 2 uses frame 1 and every other type uses frame 0; _recibirDesafio makes the same
        // choice.
        if (_tipo == 2) {
            gotoAndStop(1);
        }
        else {
            gotoAndStop(0);
        }

        if (inicioGC.instance != null) {
            fast = (ushort)((bool)inicioGC.instance.getChildByName("mcPartidos.botCheckExpress").userValue == true ? 1 : 2);
        }

        CNetwork.getMessage<CMSGLobbyInvite>().sendValues(inicioGC.currentChallenger.userID, _tipo, fast);
    }

    //-------------------------------------------------------
    public static void recibirDesafio(CMSGLobbyChallengeMatch _msg) {
        m_currentChalenge = _msg;
        if (instance != null) {
            instance._recibirDesafio(_msg);
        }
    }

    //-------------------------------------------------------
    public static void rechazarDesafio(chatUserInfo _info = null) {
        // A reject aimed at a user other than the one who sent the stored challenge is ignored.
        // With no user given, or no stored challenge, it always clears.
        if (_info != null && m_currentChalenge != null) {
            if (_info.userID != m_currentChalenge.m_user_id) {
                return;
            }
        }

        m_currentChalenge = null;
        if (instance != null) {
            instance._rechazarDesafio();
        }
    }

    //-------------------------------------------------------
    public void _recibirDesafio(CMSGLobbyChallengeMatch _msg) {

        if (inicioGC.currentChallenger == null) {
            return;
        }

        visible = true;

        if (_msg.m_tipo_partido == 2) {
            gotoAndStop(1);
        }
        else {
            gotoAndStop(0);
        }

        // Localized texts 10084 and 10085 are semicolon-separated lists, indexed by the message's
        // match type and duration; e.g. type 1 picks the second entry.
        string[] tipos = newLocalization.getTextByID(10084).Split(';');
        string[] duracion = newLocalization.getTextByID(10085).Split(';');
        getChildByName("txtDesafio").text = tipos[_msg.m_tipo_partido] + "\n" + duracion[_msg.m_duracion];
        getChildByName("mcUser").userValue = inicioGC.currentChallenger;
        // Stored statically so retoGC can show it as the title of a type 2 match.
        retoGC.tournamentName = inicioGC.currentChallenger.torneoName + " - " + string.Format(newLocalization.getTextByID(11050), inicioGC.currentChallenger.torneoRound);


        getChildByName("mcAceptar").onRelease = delegate(newCharacter _this) {

            mainGC.showLoading = true;

            newWSDaemon.callWS(
                "/publicWS/datos_equipo_alineacion.jsp",
                delegate(string _resp) {
                    // The popup is hidden only once the lineup reply arrives and the reto screen
                    // has been loaded.
                    inicioGC.currentTeamChallenger = teamDescriptor.parseDescriptor(_resp);
                    newRoot.loadMovie("reto", null, mainGC.mc_contenedorPopup);
                    visible = false;
                },
                null,
                new string[] { "idEquipo", inicioGC.currentChallenger.teamID.ToString() }
            );
        };

        getChildByName("mcCancelar").onRelease = delegate(newCharacter _this) {
            CNetwork.getMessage<CMSGLobbyRejectMatch>().send(false);
        };
    }

    //-------------------------------------------------------
    public void _rechazarDesafio() {

        visible = false;

        // These are the shared challenge fields on inicioGC that retoGC reads, so they must be
        // cleared along with the popup.
        inicioGC.challengeInfo = null;
        inicioGC.currentChallenger = null;
    }
}
