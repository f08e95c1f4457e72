/*
 * Represents one private chat tab bound to a user ID. setUser sets the shown name, wires the close
 * button to privatesGC.removeTab, and sets the tab's release handler, which shows the private
 * indicator and loads that user's stored lines into the chat view. setFocus runs that same
 * handler, so setUser must come first.
 */
using System;
using UnityEngine;

public class tabPrivadoGC : selectButtonGC {
    private uint m_userID;

    public uint userID {
        get {
            return m_userID;
        }
        set {
            m_userID = value;
        }
    }

    public void setUser(uint _userID, String _name) {
        m_userID = _userID;
        getChildByName("txtNombre").text = _name;
        getChildByName("botCerrarPrivado").onRelease = delegate(newCharacter _this) {
            privatesGC.instance.removeTab(this);
        };
        onRelease = delegate(newCharacter _this) {
            newCharacter _mc = chatGC.instance.getChildByName("mcIndicaPrivado");
            _mc.getChildByName("txtNombre").text = _this.getChildByName("txtNombre").text;
            _mc.visible = true;
            chatGC.instance.updateText(privatesGC.instance.getStringByID(userID));
        };
    }

    //-------------------------------------------------------
    public void setFocus() {
        onRelease(this);
    }
}
