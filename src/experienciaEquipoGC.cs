/*
 * Animates the team experience bar from the team's stored experience up to the chest ball's
 * currentExperience, and raises the level each time the bar fills. onFrame0 writes the labels and
 * stores {start, target} in the progress bar's userValue. setBarExp tweens the bar and particles
 * across one level, and updateValue keeps the experience text in step during the tween. The
 * particles' end callback either levels up and calls setBarExp again or shows the closing effects.
 * Stats.currentTeam.exp and level change as the bar moves, and the static instance lets the
 * callbacks reach the screen.
 */
using UnityEngine;

public class experienciaEquipoGC : newSprite {
    /// <summary>
    /// Tween length in seconds for a full bar; a bar ending at fraction x takes speed*x.
    /// </summary>
    const float speed = 2f;
    static experienciaEquipoGC instance;

    public void onFrame0() {
        instance = this;
        if(BasketTeam.me!=null) getChildByName("mcLogo").texture = BasketTeam.me.logo;
        getChildByName("botContinuar").onRelease = delegate(newCharacter _chr) {
            preloadGC.goMain();
        };
        
        updateCurrentExp(Stats.currentTeam.exp);

        getChildByName("txtPuntos").text = Utils.currency(chestballGC.m_chestball.awardedExperience,Coins.Exp,true);

        instance.updateCurrentLevel();

        newCharacter chr = getChildByName("mcBarraProgreso");
        // setBarExp overwrites element 0 with the value each pass reaches.
        chr.userValue = new int[]{Stats.currentTeam.exp, chestballGC.m_chestball.currentExperience};
        setBarExp(chr);
    }

    /// <summary>
    /// y is where cur sits within the current level and x is where the target sits, capped at the
    /// level's max. Example: min 1000, max 2000, cur 1200 and target 2500 give y 0.2 and x 1.0, and
    /// element 0 becomes 2000, so the end callback sees 2000 != 2500 and levels up.
    /// </summary>
    private void setBarExp(newCharacter _chr){
        int cur  = ((int[])_chr.userValue)[0];
        int tot  = ((int[])_chr.userValue)[1];

        int min = Utils.minimaExperiencia(Stats.currentTeam.level);
        int max = Utils.maximaExperiencia(Stats.currentTeam.level);

        float potY = max-min;
        float potX = ((tot>max) ? max : tot) - min;
        float x = potX / potY;
        float y = (cur-min) / potY;

        ((int[])_chr.userValue)[0] = ((tot>max) ? max : tot);

        newTweener.Create(_chr.getChildByName("mcBar"),new Vector2(y,1),new Vector2(x,1),speed*x,null,null,null);


        newCharacter particles = _chr.getChildByName("mcParticlesHi");
        if(y!=x){
            Vector3 init = particles.transform.localPosition;
            // The bar spans 46 to 782 in local x, so fraction 0.5 puts the particles at 414.
            init.x = 46 + y*736;
            Vector3 end = particles.transform.localPosition;
            end.x = 46 + x*736;
            newTweener.Create(particles,init,end,speed*x,delegate(newCharacter _this, object _param){
                int[] param = (int[])_this.parent.userValue;
                // On a level-up the next pass recomputes min and max for the new level and starts
                // from the value just reached.
                if(param[0]!=param[1]){
                    Stats.currentTeam.level++;
                    instance.updateCurrentLevel();
                    setBarExp(_this.parent);
                    newTweener.CreateBright(_chr,0.25f);
                }else{
                    // The text is set to the exact target, since updateValue's int cast can fall
                    // short of it.
                    updateCurrentExp(param[1]);

                    _this.visible = false;

                    // Both finishing effects sit one unit nearer in z than the particles and are
                    // parented to them.
                    GameObject obj = (GameObject)GameObject.Instantiate(StreamingDaemon.getPackFile("Effects").Load("NivelEndHi1",typeof(GameObject)));
                    obj.layer = 30;
                    obj.transform.position = _this.transform.position - new Vector3(0,0,1);
                    obj.transform.parent = _this.transform;

                    obj = (GameObject)GameObject.Instantiate(StreamingDaemon.getPackFile("Effects").Load("NivelEndHi2",typeof(GameObject)));
                    obj.layer = 30;
                    obj.transform.position = _this.transform.position - new Vector3(0,0,1);
                    obj.transform.parent = _this.transform;                    
                }

            },new float[]{y,x},updateValue);
        }else{
            // No tween means no end callback, so the level and experience text stay as onFrame0
            // set them.
            particles.visible = false;
        }
    }

    /// <summary>
    /// The tween's param is the start and end fractions {y, x}, so progress _val maps onto the
    /// experience shown from the start value on.
    /// </summary>
    private void updateValue(newCharacter _chr,object _param,float _val){
        int min = Utils.minimaExperiencia(Stats.currentTeam.level);
        int max = Utils.maximaExperiencia(Stats.currentTeam.level);
        float[] yx = (float[])_param;
        // Example: min 1000, max 2000 and fractions {0.2, 1.0} at _val 0.5 give 1000*0.6+1000 =
        // 1600.
        updateCurrentExp((int)( (max-min) * (yx[0] + _val*(yx[1]-yx[0])) ) + min);
    }

    private void updateCurrentLevel(){
        getChildByName("txtNivel").text = string.Format(newLocalization.getTextByID(10142),Stats.currentTeam.level);
        getChildByName("txtProximoNivel").text = Utils.currency(Utils.maximaExperiencia(Stats.currentTeam.level),Coins.Exp,false);
    }

    private void updateCurrentExp(int _val){
        Stats.currentTeam.exp = _val;
        getChildByName("txtExperienciaActual").text = Utils.currency(_val,Coins.Exp,false);
    }
}
