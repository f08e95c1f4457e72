/*
 * Shows the starting Duddies when no chest was won and wires Continue to the next experience
 * screen.
 */
using UnityEngine;

public class noChestballGC :newSprite {
    public void onFrame0(){
        getChildByName("txtDuddies").text = Utils.currency(chestballGC.m_chestball.startingDuddies,Coins.Duddies,true);
        
        // The routing rule is the same as on the chest screen: no per-player results or PvE leads
        // to team experience, and otherwise player experience follows. PlayersFront is not
        // unloaded here.
        if(chestballGC.m_chestball.playerLevel==null || Stats.gameMode==Mode.pve) {
            getChildByName("botContinuar").onRelease = delegate(newCharacter _chr) {
                newRoot.loadMovie("experienciaEquipo",delegate(newCharacter _this){
                    unloadMovie();
                },precargaIngameGC.container);
            };
        } else {
            getChildByName("botContinuar").onRelease = delegate(newCharacter _chr) {
                newRoot.loadMovie("experienciaJugadores",delegate(newCharacter _this){
                    unloadMovie();
                },precargaIngameGC.container);
            };
        }
    }
}
