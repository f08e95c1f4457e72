/*
 * Fills the gashaball purchase panel: it streams the Gashaballs and GashaballCourt packs behind
 * the loading indicator, binds three price buttons to gasha descriptors, preselects the first and
 * lets setOption show that gasha's eight items and arm the buy button.
 */
using UnityEngine;

public class gashaballCompraGC : newSprite
{
	public void onFrame0()
	{
		mainGC.showLoading = true;
		StreamingPack sp = new StreamingPack("Gashaballs", delegate(object _userData)
		{
			mainGC.showLoading = false;
		});
		sp.addPackFile("Gashaballs");
		sp.addPackFile("GashaballCourt");
		sp.close();
		
		for(int i =0;i<3;++i)
		{
			// Button i+1 gets ID 3−i; an absent ID leaves its button unbound, and without ID 3
			// nothing is preselected.
			gashaDescriptor? id = gashaDescriptor.getByID(3-i);
			if(id.HasValue)
			{
				newCharacter cha = getChildByName("mcGrupo.bot"+(i+1));
				cha.getChildByName("mcContainer.txtBitoons").text = Utils.currency(id.Value.bitoons,Coins.Bitoons);
				cha.userValue = id.Value;
				cha.onRelease = delegate(newCharacter _this)
				{
					setOption((gashaDescriptor)_this.userValue);
				};
				if(i == 0)
				{
					cha.onRelease(cha);	
				}
			}
		}
		//bt back
		getChildByName("botCerrar").onRelease = delegate(newCharacter _this)
		{
			(parent as newSprite).unloadMovie();
		};
	}
	
	void setOption(gashaDescriptor _id)
	{
		for(int i = 0;i<8;++i)
		{
			getChildByName("mcObjetoIndicador"+i+".mcObjeto").userValue = new teamDescriptor.itemDescriptor()
			{
				id = _id.idObjects[i],
				count = 1
			};
		}
		newCharacter cha = getChildByName("mcBitoons");
		cha.getChildByName("txtCantidad").text = Utils.currency(_id.bitoons,Coins.Bitoons);
		// A price equal to the balance still allows buying; each selection replaces the buy
		// handler, so only the latest gasha is bought.
		if(_id.bitoons <= Stats.currentTeam.bitoons)
			cha.getChildByName("botComprar").enable=true;
		else
			cha.getChildByName("botComprar").enable=false;
		
		cha.getChildByName("botComprar").onRelease = delegate(newCharacter _chr)
		{
			confirmarCompraVentaGC.buy(confirmarCompraVentaGC.Types.Gasha,_id.id,Coins.Bitoons,1);
		};
	}
}
