/*
 * Shows the match's best player as a frozen 3D model with their stats, then routes Continue. The
 * side whose best player rates higher is chosen, home on a tie. The player's GameObject is cloned,
 * stripped of its gameplay components and placed in mcJugador with Idle03 held still. Continue
 * goes to the main menu in PvE, and otherwise to the chest or no-chest screen by chest ball type.
 */
using UnityEngine;

public class mejorJugadorGC : newSprite {
	public void onFrame0() {
        newObject3DGC mc = getChildByName("mcJugador") as newObject3DGC;


        quarterStats stats;

        // On a tie the home side is chosen.
        if(finPartidoGC.m_home.m_BestPlayerRating >= finPartidoGC.m_away.m_BestPlayerRating)
            stats = finPartidoGC.m_home;
        else
            stats = finPartidoGC.m_away;

        teamDescriptor.playerDescriptor ply = MatchManager.instance.getPlayerDescriptorByID(stats.m_BestPlayerID);
        BasketPlayer compPly = ply.gameObject.GetComponent<BasketPlayer>();
        // Instantiate copies each component's enabled state, so the clone's BasketPlayer starts
        // disabled and never gets OnEnable or Start before it is removed. The original is
        // re-enabled right after.
        if(compPly!=null)compPly.enabled = false;
        GameObject obj = (GameObject)GameObject.Instantiate(ply.gameObject);
        if(compPly!=null)compPly.enabled = true;

        // DestroyImmediate removes the component at once instead of at the end of the frame.
        GameObject.DestroyImmediate(obj.GetComponent<BasketPlayer>());
        CBlink blink = obj.GetComponent<CBlink>();
        if(blink!=null)GameObject.DestroyImmediate(blink);

        // Each lookup removes at most one CBlink, so this second pass takes away a second one if
        // present.
        blink = obj.GetComponent<CBlink>();
        if(blink!=null)GameObject.DestroyImmediate(blink);
                       
        mc.gameObject3d = obj;
        mc.transform.localPosition = new Vector3(180,-1000,0);
        mc.transform.localRotation = Quaternion.Euler(0,152,0);
        mc.transform.localScale = Vector3.one*400;

        getChildByName("txtNombre").text = ply.modelDescriptor.nick;
        getChildByName("txtPuntos").text = stats.m_BestPlayerPoints.ToString();
        getChildByName("txtAsistencias").text = stats.m_BestPlayerAssists.ToString();
        getChildByName("txtRebotes").text = stats.m_BestPlayerRebounds.ToString();
        getChildByName("txtValoracion").text = stats.m_BestPlayerRating.ToString();

        getChildByName("botContinuar").onRelease = delegate(newCharacter _chr) {

            if(Stats.gameMode==Mode.pve){
                preloadGC.goMain();
            }else{ 
                // Type 0 means no chest was won.
                if(chestballGC.m_chestball.type == 0) {
                    newRoot.loadMovie("noChestball",delegate(newCharacter _this){
                        unloadMovie();
                    },precargaIngameGC.container);
                }else{
                    newRoot.loadMovie("chestball",delegate(newCharacter _this){
                        unloadMovie();
                    },precargaIngameGC.container);
                }
            }
        };

        mc.play = "Idle03";
        // Speed 0 keeps Idle03 from advancing, so the model holds one pose.
        mc.gameObject3d.animation["Idle03"].speed = 0;
        
	}

    void Update (){}
            
}
