/*
 * Fills one prize slot of the chest screen on frame 5 from the TSlots record that chestballGC
 * stores in userValue before calling play(). The slot type picks a frame of the mcPremios clip,
 * and the method then fills a texture, texts or the inner clip's userValue to match. Frame 14
 * stops the clip.
 */
using UnityEngine;

public class chestballContainerGC : newSprite {
    public void onFrame0(){

    }

    public void onFrame5(){
        // A slot clip that was never given a record leaves the prize clip as it stands.
        if(userValue==null)return;
        TSlots slot = (TSlots)userValue;
        switch(slot.slotType){
            case 1:
                // Type 1 is a player prize looked up by model ID.
                System.Nullable<playerModelDescriptor> ply = playerModelDescriptor.getByID(slot.slotModel);
                getChildByName("mcPremios").gotoAndStop(4);  
                // With no descriptor the clip is already on frame 4, and the method returns with
                // its picture and texts left unfilled.
                if(ply.HasValue) {
                    playerModelDescriptor descriptor = ply.Value;
                    getChildByName("mcPremios.mcObject").texture  = StreamingDaemon.getPackFile("PlayersFront").Load(descriptor.model,typeof(Texture2D)) as Texture2D;
                    // Position texts are offset from 10054, so position 2 reads text 10056.
                    getChildByName("mcPremios.txtPosicion").text  = newLocalization.getTextByID(10054+descriptor.position);
                    getChildByName("mcPremios.txtNombre").text    = descriptor.nick;
                } else return;
                break;
            
            case 2:
                getChildByName("mcPremios").gotoAndStop(1);  
                getChildByName("mcPremios.mcObject").userValue = new teamDescriptor.itemDescriptor(){id = slot.slotModel, count = 1};
                break;
            
            case 5:
                getChildByName("mcPremios").gotoAndStop(0);
                getChildByName("mcPremios.mcObject").userValue = slot.slotModel;
                break;
            
            case 101:
                getChildByName("mcPremios").gotoAndStop(2);
                // For type 101 the model value is the Duddies amount itself, which
                // chestballGC.getDuddies also adds to the shown total.
                getChildByName("mcPremios.txtPasta").text = Utils.currency(slot.slotModel,Coins.Duddies,false);
                break;

            case 103:
                getChildByName("mcPremios").gotoAndStop(3);
                break;
                
            default: break;
        }
    }

    public void onFrame14(){
        stop();
    }
}
