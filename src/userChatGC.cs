/*
 * Draws one row of the chat users list from a chatUserInfo. Setting userValue always redraws,
 * while update redraws only when the info's dirty flag is set and then clears it. The manager
 * picture is requested once per info object; the texture that arrives is stored on the info, and
 * later redraws reuse it.
 */
using UnityEngine;

public class userChatGC : newSprite {

    public void onFrame0() {
        visible = false;
    }

    //-------------------------------------------------------
    protected override void onUserValueChange(object _old, object _new) {
        updateValues(_new as chatUserInfo);
    }

    //-------------------------------------------------------
    public void update() {
        chatUserInfo info = userValue as chatUserInfo;
        if (info.dirty) {
            updateValues(info);
            info.dirty = false;
        }
    }

    //-------------------------------------------------------
    public void updateValues(chatUserInfo _info) {

        getChildByName("txtNombre").text = _info.userName;

        getChildByName("txtReputacion").text = string.Format(newLocalization.getTextByID(10146), _info.rep);
        getChildByName("txtReputacion").colorMul = reputationGC.getColor(_info.rep);

        getChildByName("txtLevel").text = string.Format(newLocalization.getTextByID(10142), _info.level);

        // The position badge shows only for positions 1 to 100.
        if (_info.posicion > 0 && _info.posicion < 101) {
            getChildByName("mcPosicion.txtPosicion").text = _info.posicion.ToString();
            getChildByName("mcPosicion").visible = true;
        }
        else {
            getChildByName("mcPosicion").visible = false;
        }

        // The flag is set before the request, so redraws while it is pending do not request again,
        // and they leave the logo as it is until a texture is stored.
        if (!_info.imagePetiton) {
            _info.imagePetiton = true;
            getChildByName("mcLogo").loadURL("/managers/" + Utils.idToURL(_info.userID) + ".jpg",
                delegate(Texture2D _texture, object _obj) {
                    ((chatUserInfo)_obj).image = _texture;
                },
                _info);

        }
        else if (_info.image != null) {
            getChildByName("mcLogo").texture = _info.image;
        }

        // This method only ever hides the versus marker; it never shows it.
        if (!_info.advised) {
            getChildByName("mcVersus").visible = false;
        }

        if (chatGC.me != null) {

            // The weekly marker shows for another user in the same nonzero weekly tourney and
            // division as the local user.
            if(_info.weeklyTourney != 0 && _info.weeklyTourney == chatGC.me.weeklyTourney && _info.division == chatGC.me.division && chatGC.me != _info)
                getChildByName("mcWeekly").visible = true;
            else
                getChildByName("mcWeekly").visible = false;
        }else{
            getChildByName("mcWeekly").visible = false;
        }

        getChildByName("mcLatencia").stop();
        // State 203 shows the latency marker; updateLatency applies the same rule.
        if (_info.state == 203)
            getChildByName("mcLatencia").visible = true;
        else
            getChildByName("mcLatencia").visible = false;

        visible = true;
    }

    //-------------------------------------------------------
    public void updateLatency(chatUserInfo _info) {
        getChildByName("mcLatencia").visible = _info.state == 203;
    }
}
