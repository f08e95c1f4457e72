/*
 * Shows up to ten players' experience bars and animates them one after another toward their final
 * experience from the chest ball. onFrame0 fills each module and draws every bar statically.
 * nextPlayer then walks m_current through the players and skips those setChestball rejects, until
 * one animation starts. setBarExp animates one level at a time, and the particles' end callback
 * either runs the next level for the same player or reveals the stat raise and calls nextPlayer,
 * so the players animate in sequence.
 */
using UnityEngine;

public class experienciaJugadoresGC : newSprite {
    /// <summary>
    /// Index of the next player nextPlayer will try.
    /// </summary>
    int m_current;
	public void onFrame0() {
        getChildByName("botContinuar").onRelease = delegate(newCharacter _chr) {
            newRoot.loadMovie("experienciaEquipo",delegate(newCharacter _this){
                newTweener.removeAll();
                unloadMovie();
            },precargaIngameGC.container);
        };

        int i=0;
        int max = Stats.currentTeam.players.Length;
        // The layout has ten player modules.
        if(max>10)max=10;
        for(; i<max; ++i){
            teamDescriptor.playerDescriptor ply = Stats.currentTeam.players[i];
            newCharacter mcBar = getChildByName("mcModuloJugador"+i);
            mcBar.visible = true;
            mcBar.getChildByName("mcHabilidad").visible = false;
            // False means no stat raise to reveal; setChestball sets it to true when there is one.
            mcBar.getChildByName("mcHabilidad").userValue = false;
            mcBar.getChildByName("mcImagen").texture = ply.front;
            mcBar.getChildByName("txtNick").text = ply.modelDescriptor.nick;
            resetBarExp(mcBar.getChildByName("mcBarra"),ply.exp);
        }

        for(; i<10; ++i){
            newCharacter obj= getChildByName("mcModuloJugador"+i);
            obj.visible = false;
        }    

        if(BasketTeam.me!=null) getChildByName("mcLogo").texture = BasketTeam.me.logo;

        m_current = 0;
        nextPlayer();
    }
    
    /// <summary>
    /// m_current is advanced before setChestball runs, so a later call from the animation's
    /// callback resumes at the following player. It returns once all shown players are done.
    /// </summary>
    private void nextPlayer(){
        int max = Stats.currentTeam.players.Length;
        if(max>10)max=10;
        teamDescriptor.playerDescriptor ply;
        newCharacter mc;
        do{
            if(m_current==max)return;

            ply = Stats.currentTeam.players[m_current];
            mc = getChildByName("mcModuloJugador"+m_current);
            m_current++;

        }while(!setChestball(ply, mc));

    }
    
    /// <summary>
    /// Finds the player's TPlayerLevel by ID and returns false when there is none, so nextPlayer
    /// skips that player. playerLevel is dereferenced, and chestballGC opens this screen only when
    /// it is non-null.
    /// </summary>
    private bool setChestball(teamDescriptor.playerDescriptor _ply, newCharacter _chr){
        for(int j=0;j<chestballGC.m_chestball.playerLevel.Length;j++) {
            TPlayerLevel playerLevel = chestballGC.m_chestball.playerLevel[j];
            if(chestballGC.m_chestball.playerLevel[j].id == _ply.id ){
                // If the stored experience is above the final value it drops to 10 below it, so
                // the bar still has a stretch to animate. Example: final 500 and stored 520 give
                // 490.
                if(playerLevel.expFinal - _ply.exp < 0 ){
                    _ply.exp = playerLevel.expFinal - 10;
                }
                newCharacter habilidad = _chr.getChildByName("mcHabilidad");
                if(playerLevel.cantidadSubida > 0){
                    habilidad.userValue = true;
                    habilidad.getChildByName("txtCantidad").text = playerLevel.cantidadSubida.ToString();
                    habilidad.getChildByName("txtHabilidad").text = newLocalization.getTextByID(10000 + playerLevel.caracteristicaSubida);
                }
                newCharacter chr = _chr.getChildByName("mcBarra");
                chr.userValue = new int[]{_ply.exp, playerLevel.expFinal};
                chr.getChildByName("mcIndicador.txtExp").text = "0xp";
                setBarExp(chr);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Static draw: the bar is scaled to the fraction within the level, and the indicator sits at
    /// -105 + fraction*170, from -105 empty to 65 full. Example: level range 1000 to 2000 and
    /// experience 1500 give scale 0.5 and the indicator at -20.
    /// </summary>
    private void resetBarExp(newCharacter _chr, int _cur) {
        int level = Utils.levelByExp(_cur);
        int min = Utils.minimaExperiencia(level);
        int max = Utils.maximaExperiencia(level);
        
        float potX = max-min;
        float x = (_cur-min) / potX;

        _chr.getChildByName("mcBar").transform.localScale = new Vector2(x,1);

        Vector3 pos = _chr.getChildByName("mcIndicador").transform.localPosition;
        pos.x = -105 + x*170;
        _chr.getChildByName("mcIndicador").transform.localPosition = pos;
        _chr.getChildByName("mcIndicador.txtExp").text = "0xp";

        _chr.getChildByName("mcParticles").visible = false;
    }

    /// <summary>
    /// Works like resetBarExp, but cur's level comes from cur itself. Example: cur 1500 in 1000 to
    /// 2000 and target 2600 give y 0.5 and x 1.0.
    /// </summary>
    private void setBarExp(newCharacter _chr){
        int cur  = ((int[])_chr.userValue)[0];
        int tot  = ((int[])_chr.userValue)[1];

        int level = Utils.levelByExp(cur);
        int min = Utils.minimaExperiencia(level);
        int max = Utils.maximaExperiencia(level);
        
        float potY = max-min;
        float potX = ((tot>max) ? max : tot) - min;
        float x = potX / potY;
        float y = (cur-min) / potY;

        // Only a rising bar animates; otherwise the bar is drawn statically and the next player
        // follows at once.
        if(y<x) {
            newCharacter particles = _chr.getChildByName("mcParticles");
            particles.visible = true;
            Vector3 init = particles.transform.localPosition;
            init.x = -105 + y*170;
            Vector3 end = particles.transform.localPosition;
            end.x = -105 + x*170;

            // A bar ending at fraction x takes 2*x seconds.
            newTweener.Create(_chr.getChildByName("mcBar"),new Vector2(y,1),new Vector2(x,1),2f*x,null,null,null);

            newTweener.Create(particles,init,end,2f*x,delegate(newCharacter _this, object _param){
                int[] param = (int[])_this.parent.userValue;
                // When start and target lie in different levels, start moves to this level's cap
                // and the same bar runs again from there.
                if(Utils.levelByExp(param[0])!= Utils.levelByExp(param[1])){
                    ((int[])_chr.userValue)[0] = ((tot>max) ? max : tot);
                    setBarExp(_this.parent);
                }else{
                    _this.visible = false;
                    newCharacter habilidad = _this.parent.parent.getChildByName("mcHabilidad");
                    // The stat raise is revealed only after this player's last level.
                    if((bool)habilidad.userValue){
                        habilidad.visible = true;
                        newTweener.CreateBright(habilidad,0.5f);
                    }
                    nextPlayer();
                }

            });
            
            particles = _chr.getChildByName("mcIndicador");
            init = particles.transform.localPosition;
            init.x = -105 + y*170;
            end = particles.transform.localPosition;
            end.x = -105 + x*170;
            // The indicator shares the same pair so that updateValue can read it; the x passed as
            // param is not used there.
            particles.userValue = _chr.userValue;
            newTweener.Create(particles,init,end,2f*x,null,x,updateValue);

        }else{
            // A bar that would not rise is redrawn at once and the next player follows.
            resetBarExp(_chr, cur);
            nextPlayer();
        }
    }

    /// <summary>
    /// Shows (target - start) * progress, with progress clamped at 1. Example: start 1500, target
    /// 2600 and _val 0.5 give '550 xp'.
    /// </summary>
    private void updateValue(newCharacter _chr,object _param,float _val){
        int cur  = ((int[])_chr.userValue)[0];
        int tot  = ((int[])_chr.userValue)[1];
        if(_val>1)_val=1;
        _chr.getChildByName("txtExp").text = Mathf.RoundToInt((tot-cur) * _val).ToString() + " xp";
    }
}
