/*
 * Parses a chest-ball reward string and shows the chest screen from it. TChestBall splits the
 * string into up to three ';' sections: the chest header with its award slots, each player's final
 * level and experience, and stat raises matched to those players by ID. The result lives in the
 * static chestballGC.m_chestball, which this screen and the later experience screens read, so it
 * must be set before they load. onFrame0 sets up the layout inside a streaming-pack callback and
 * wires Continue to the team or player experience screen.
 */
using UnityEngine;

/// <summary>
/// One player's result: final level and experience from the second section, and the stat raised and
/// the amount from the third; the last two stay 0 when the third section does not name the player.
/// </summary>
public class TPlayerLevel{
    public int id;
    public int nivelFinal;
    public int expFinal;
    public int caracteristicaSubida;
    public int cantidadSubida;
}

public class TChestBall{
    public int type;
    public int awardsAmount;
    public int awardedExperience;
    public int startingDuddies;
    public int currentLevel;
    public int currentExperience;
    public TSlots[] slots;
    public TPlayerLevel[] playerLevel;


    /// <summary>
    /// In the first section index 0 is not read, indices 1 to 5 are type, awarded experience,
    /// starting Duddies, level and experience, and pairs of slot type and model follow. Example:
    /// 'x|2|50|100|3|400|101|25|1|7' gives type 2 and two slots, (101,25) and (1,7).
    /// </summary>
    public TChestBall(string _str){
        int awardsStartingFrom = 6;
        int awardsTotal = 0;
        
        string[] allData = _str.Split(';');

        string[] chestballParams = allData[0].Split('|');
        int paramsLength = chestballParams.Length;

        // Each award takes two fields after the six header fields.
        awardsAmount = (paramsLength-awardsStartingFrom) / 2;
        type = int.Parse(chestballParams[awardsStartingFrom-5]);
        awardedExperience = int.Parse(chestballParams[awardsStartingFrom-4]);
        startingDuddies = int.Parse(chestballParams[awardsStartingFrom-3]);
        currentLevel = int.Parse(chestballParams[awardsStartingFrom-2]);
        currentExperience = int.Parse(chestballParams[awardsStartingFrom-1]);

        slots = new TSlots[awardsAmount];
        
        // Slot k reads fields 6+2k and 7+2k.
        for(int j=awardsStartingFrom;j<paramsLength;j+=2) {
            slots[(j-awardsStartingFrom)/2].slotType = int.Parse(chestballParams[j]);
            slots[(j-awardsStartingFrom)/2].slotModel = int.Parse(chestballParams[j+1]);
        }

        if(allData.Length>1){
            string[] playersParams = allData[1].Split('|');
            
            // Fields come in triples of ID, final level and final experience, and the last field
            // is left out of the count. Example: '12|4|900|15|3|650|' splits into 7, len is 6, and
            // two players result: (12,4,900) and (15,3,650).
            int len = playersParams.Length-1;
            awardsTotal = len / 3;

            // Without a second section playerLevel stays null, and both chest screens test that
            // null to skip the player experience screen.
            playerLevel = new TPlayerLevel[awardsTotal];

            for(int j=0;j<len;j+=3){
                TPlayerLevel player = new TPlayerLevel();
                player.id = int.Parse(playersParams[j+0]);
                player.nivelFinal = int.Parse(playersParams[j+1]);
                player.expFinal = int.Parse(playersParams[j+2]);
                playerLevel[j/3] = player;
              }                
        }

        // Triples of ID, stat and amount are matched against playerLevel by ID, and IDs with no
        // match are ignored. With no second section awardsTotal is 0, so nothing is matched.
        if(allData.Length>2){
            string[] subParams = allData[2].Split('|');
            int max = subParams.Length-1;
            for(int j=0;j<max;j+=3){
                int id = int.Parse(subParams[j]);
                for(int k=0;k<awardsTotal;k++){
                    if(playerLevel[k].id==id){
                        playerLevel[k].caracteristicaSubida = int.Parse(subParams[j+1]);
                        playerLevel[k].cantidadSubida = int.Parse(subParams[j+2]);
                        break;
                    }
                }
              }                
        }
    }    
}

public class chestballGC :newSprite {
    /// <summary>
    /// Shared with chestballContainerGC, noChestballGC, mejorJugadorGC and both experience screens.
    /// </summary>
    public static TChestBall m_chestball;

	public void onFrame0() {
        BasketCourt.court.playChestBall();

       // All layout set-up sits in the callback handed to the pack that holds PlayersFront, the
       // pack chestballContainerGC loads player prize textures from.
       StreamingPack pack = new StreamingPack("Stats", delegate(object _userData) {
           newRoot.loadMovie("tooltips", null, null);
       
            // Chest types count from 1 and clip frames from 0, so type 3 shows frame 2. Type 0
            // leaves the clips stopped.
            if(m_chestball.type>0){
                getChildByName("mcCofre").gotoAndStop(m_chestball.type-1);
                getChildByName("mcPegatina").gotoAndStop(m_chestball.type-1);
                getChildByName("mcEstrellas").gotoAndStop(m_chestball.type-1);
            }else{
                getChildByName("mcCofre").stop();
                getChildByName("mcPegatina").stop();
                getChildByName("mcEstrellas").stop();
            }

            getChildByName("txtDuddies").text = Utils.currency(getDuddies(),Coins.Duddies,true);

            // The layout has nine prize slots; slots beyond awardsAmount stay stopped, so more
            // than nine awards are not shown.
            for(int i=0;i<9;++i){
                newCharacter mcChestball = getChildByName("mcChestball"+i);
                if(i<m_chestball.awardsAmount){
                    // userValue is set before play() so that chestballContainerGC's frame 5 finds
                    // the slot record.
                    mcChestball.userValue = m_chestball.slots[i];
                    mcChestball.play();
                }else{
                    mcChestball.stop();
                }

                if(m_chestball.type>0){
                    mcChestball.getChildByName("mcInterrogacion").gotoAndStop(m_chestball.type-1);
                }else{
                    mcChestball.getChildByName("mcInterrogacion").stop();
                }

            }

            // With no per-player results, or in PvE, Continue goes straight to team experience.
            // Otherwise it unloads the PlayersFront textures and opens player experience first.
            if(m_chestball.playerLevel==null || Stats.gameMode==Mode.pve) {
                getChildByName("botContinuar").onRelease = delegate(newCharacter _chr) {
                    newRoot.loadMovie("experienciaEquipo",delegate(newCharacter _this){
                        unloadMovie();
                    },precargaIngameGC.container);
                };
            } else {
                getChildByName("botContinuar").onRelease = delegate(newCharacter _chr) {
                     StreamingDaemon.Unload(StreamingDaemon.getPackFile("PlayersFront"),true);
                     newRoot.loadMovie("experienciaJugadores",delegate(newCharacter _this){
                         unloadMovie();
                     },precargaIngameGC.container);
                };
            }
        }, null, null);
        pack.addPackFile("PlayersFront",null);
        pack.close();
    }

    /// <summary>
    /// Starting Duddies plus the model value of every type-101 slot. Example: 100 starting with
    /// slots (101,25) and (1,7) gives 125.
    /// </summary>
    private int getDuddies(){
        int total = m_chestball.startingDuddies;
        for(int i=0;i<m_chestball.awardsAmount;++i){
            if(m_chestball.slots[i].slotType == 101) {
                total+=m_chestball.slots[i].slotModel;
            }
        }
        return total;
    }
}
