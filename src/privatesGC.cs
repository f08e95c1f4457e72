/*
 * Manages the private conversation tabs in the chat and a shared history of private lines.
 * addMessage stores each line in a static history capped at 240 entries, then, when the tabs
 * object exists, finds or opens that user's tab. The focused tab is this selection group's
 * userValue, and only lines for the focused tab are added to the chat view straight away. Tabs
 * scroll through m_index, which updateTabs clamps and uses to lay out at most four visible tabs 90
 * units apart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class privatesGC : selectionGroupGC {

    /// <summary>
    /// Maximum number of tabs visible at once.
    /// </summary>
    const int cMaxTabs = 4;
    newCharacter m_left;
    newCharacter m_right;

    private static privatesGC m_instance = null;

    public static privatesGC instance { get { return m_instance; } }

    int m_index = 0;

    List<tabPrivadoGC> m_privados = new List<tabPrivadoGC>();
    /// <summary>
    /// Buffer reused by getStringByID; each call clears it, so a list returned earlier changes too.
    /// </summary>
    List<String> m_lista = new List<String>();

    /// <summary>
    /// Static so the history outlives the tabs object; flush empties it.
    /// </summary>
    public static List<privateEntry> m_histoChat = new List<privateEntry>();

    //-------------------------------------------------------
    public class privateEntry {
        public uint m_id;
        public string m_string;

        public privateEntry(uint _id, string _string) {
            m_id = _id;
            m_string = _string;
        }
    }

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
    public static void flush() {
        m_histoChat.Clear();
    }

    //-------------------------------------------------------
    public static void addMessage(uint _userID, string _line) {

        if (_line != string.Empty) {
            // Once 240 entries are stored, the oldest is dropped before each new one is added.
            if (m_histoChat.Count >= 240)
                m_histoChat.RemoveAt(0);
            // The last three characters of every non-empty line are cut off, and the shortened
            // line is also what gets forwarded below. Empty lines are not stored but are still
            // forwarded.
            _line = _line.Substring(0, _line.Length - 3);
            m_histoChat.Add(new privateEntry(_userID, _line));
        }
        if (m_instance != null) {
            m_instance._addMessage(_userID, _line);
        }
    }

    //-------------------------------------------------------

    public void _addMessage(uint _userID, string _line) {

        tabPrivadoGC tab = null;
        bool _newconv = false;

        // A new tab is focused inside openConversation, which loads the stored history, already
        // including this line. That is why the line is appended directly only for an existing tab
        // that has focus.
        tab = openConversation(_userID, chatGC.getUserByID(_userID).userName, out _newconv, false);

        if (!_newconv) {

            if (chatGC.instance != null && (userValue as tabPrivadoGC) == tab) {
                // si esta seleccionado este chat lo añadimos ;)
                chatGC.instance.addLineToChat(_line);
            }
            else {
                MyDebug.Log("userValue " + userValue + " tab " + tab);
            }
        }
    }

    //-------------------------------------------------------
    public void resetFocus() {
        // Clears the selected tab, hides the private indicator and redraws the general chat
        // history.
        userValue = null;
        chatGC.instance.getChildByName("mcIndicaPrivado").visible = false;
        chatGC.instance.updateHistoChat();
    }

    //-------------------------------------------------------
    public tabPrivadoGC getFocus() {
        return userValue as tabPrivadoGC;
    }

    //-------------------------------------------------------
    public List<string> getStringByID(uint _id) {

        m_lista.Clear();
        foreach (var entry in m_histoChat) {
            if (entry.m_id == _id) {
                m_lista.Add(entry.m_string);
            }
        }
        return m_lista;
    }

    //-------------------------------------------------------
    public tabPrivadoGC openConversation(uint _userID, string _name, out bool newConversation, bool _focus = true) {

        foreach (var priv in m_privados) {
            if (priv.userID == _userID) {
                // Focusing an existing tab sets m_index to its position, and updateTabs clamps
                // that, e.g. with 6 tabs, focusing tab 5 gives m_index 2, which shows tabs 2 to 5.
                if (_focus) {
                    priv.setFocus();
                    for (int i = 0; i < m_privados.Count; i++) {
                        if (m_privados[i] == priv) {
                            m_index = i;
                            updateTabs();
                        }
                    }
                }
                newConversation = false;
                return priv;
            }
        }

        newConversation = true;
        tabPrivadoGC _new = resources.getByName("tabPrivado").Create(this) as tabPrivadoGC;
        _new.transform.localPosition = Vector3.zero;
        _new.setUser(_userID, _name);

        m_privados.Add(_new);
        // A new tab is always focused, whatever _focus says.
        _new.setFocus();

        // The pager handlers are assigned again for each new tab; each assignment replaces the
        // previous handler.
        m_left = chatGC.instance.getChildByName("botPaginadorIzquierdo");
        m_right = chatGC.instance.getChildByName("botPaginadorDerecho");

        m_left.onRelease = delegate(newCharacter _this) {
            m_index--;
            updateTabs();
        };

        m_right.onRelease = delegate(newCharacter _this) {
            m_index++;
            if (m_index > m_privados.Count - cMaxTabs) {
                m_index = m_privados.Count - cMaxTabs;
            }
            if (m_index < 0) {
                m_index = 0;
            }
            updateTabs();
        };

        updateTabs();
        return _new;
    }

    //-------------------------------------------------------

    public void updateTabs() {

        // With 6 tabs, m_index is kept within 0 to 2. With 3 tabs, Count - 4 = -1, so the first
        // clamp gives -1 and the second gives 0.
        if (m_index > m_privados.Count - cMaxTabs) {
            m_index = m_privados.Count - cMaxTabs;
        }
        if (m_index < 0) {
            m_index = 0;
        }

        //de momento ocultamos todo
        for (int i = 0; i < m_privados.Count; ++i) {
            m_privados[i].visible = false;
        }

        // Left is enabled only with more than four tabs when not at the start. Right is enabled
        // while tabs remain past the visible window.
        chatGC.instance.enable_bot_PaginadorIzquierdo(m_privados.Count > cMaxTabs && m_index > 0);
        chatGC.instance.enable_bot_PaginadorDerecho(m_index < m_privados.Count - cMaxTabs);

        for (int i = 0; i < cMaxTabs; ++i) {
            if (m_index + i < 0) continue;

            if (m_index + i >= m_privados.Count) break;

            tabPrivadoGC t = m_privados[m_index + i];
            Vector3 _pos = t.transform.localPosition; _pos.x = i * 90;
            t.transform.localPosition = _pos;
            t.visible = true;
        }
    }

    //-------------------------------------------------------
    public void removeTab(tabPrivadoGC tab) {
        // Focus is checked before removal so the indicator and history can be reset after the tab
        // is gone.
        bool focused = (tab == getFocus());
        tab.selected = false;
        tab.visible = false;

        m_privados.Remove(tab);

        updateTabs();
        if (focused)
            resetFocus();
    }
}
