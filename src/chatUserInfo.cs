/*
 * Holds one chat user's data and manages the on-screen row (userChatGC) that shows it in the chat
 * users list. createUserSlot builds the row lazily under the users container and hands this object
 * to it as its userValue. setUserAt places or hides the row by its list index, and removeUserSlot
 * discards it. All three do nothing while no chat screen instance exists. The dirty flag tells the
 * row whether update must redraw its texts.
 */
using UnityEngine;

public class chatUserInfo {
    public userChatGC slotChat;
    public uint userID;
    public uint teamID;
    public string userName;
    public string teamName;
    public short level;
    public byte state;
    public ushort userType;
    public ushort rep;

    public ushort weeklyTourney;
    public ushort division;

    public uint posicion;

    public ushort torneoUser;
    public string torneoName;
    public uint torneoRound;

    public ushort pwp;
    public uint matches;
    public uint matchesWon;
    public string teamNameLarge;

    public Texture2D image;
    public bool imagePetiton = false;
    /// <summary>
    /// Starts true so the first update of a new row fills its texts; userChatGC.update clears it
    /// after redrawing.
    /// </summary>
    public bool dirty = true;
    public bool advised;

    //-------------------------------------------------------
    public void createUserSlot() {

        if (chatGC.instance == null) return;

        if (slotChat == null) {
            dirty = true;
            slotChat = chatGC.instance.resources.getByName("userChat").Create(chatGC.instance.getChildByName("mcContenedorUsers") as newSprite) as userChatGC;
        }

        // The local user's own row gets no release handler, so clicking it does not open the info
        // panel.
        if (this != chatGC.me) {
            slotChat.onRelease = openContext;
        }

        slotChat.userValue = this;
        slotChat.update();
    }

    //-------------------------------------------------------
    void openContext(newCharacter _this) {
        if (chatGC.instance == null) return;

        infoUserGC mc = chatGC.instance.getChildByName("mcInfo") as infoUserGC;
        Vector3 pos = mc.transform.position;
        // The info panel is placed 147 units to the right of the clicked row, at the same height.
        pos.x = 147f + _this.transform.position.x; pos.y = _this.transform.position.y;
        mc.transform.position = pos;
        mc.userValue = this;
    }

    //-------------------------------------------------------
    public void removeUserSlot() {
        if (chatGC.instance == null) return;

        if (slotChat != null)
            slotChat.remove();

        slotChat = null;
    }

    //-------------------------------------------------------
    public void setUserAt(int _idx) {
        // Indices 0 to 8 are shown 50 units apart, e.g. index 3 sits at y = -150. Indices just
        // outside that range (-4 to -1 and 9 to 11) only hide an existing row, so it can be shown
        // again without being rebuilt. Anything further out destroys the row.
        if (_idx < 0 || _idx > 8) {
            if (slotChat != null) {
                slotChat.visible = false;
                if (_idx < -4 || _idx > 11) {
                    removeUserSlot();
                }
            }
        }
        else {
            if (slotChat == null) {
                createUserSlot();
            }
            slotChat.visible = true;
            slotChat.transform.localPosition = new Vector3(0, -50 * _idx, 0);
        }
    }
}
