/*
 * Hosts the purchase and result panels and exposes the live instance. onCompra hides the whole
 * sprite, swaps to the result panel and fills it; onShowCompra, called by GashaPlayer after the
 * shot, makes it visible again with the result showing. Leaving unloads both packs the purchase
 * panel streamed.
 */
using UnityEngine;
using System.Collections;

public class gashaballGC : newSprite
{
	private static gashaballGC m_instance = null;
	public static gashaballGC instance
	{
		get{ return m_instance; }
		set{ m_instance = value;}
	}
	
	void Awake(){ m_instance = this;}
	public override void OnDestroy() { m_instance = null; base.OnDestroy(); }
	
	public void onFrame0()
	{
		//clean on leave, dispose
        onUnload = delegate(newCharacter _this)
        {
           StreamingDaemon.Unload(StreamingDaemon.getPackFile("Gashaballs"));
           StreamingDaemon.Unload(StreamingDaemon.getPackFile("GashaballCourt"));
        };

		getChildByName("mcVelo").onRollOver = delegate(newCharacter _this)
		{
			
		};
		
		getChildByName("mcResultado").visible = false;
		getChildByName("mcCompra").visible = true;
	}
	
	public void onCompra(System.Collections.Hashtable _vals)
	{
		visible = false;
		
		getChildByName("mcCompra").visible = false;
		getChildByName("mcResultado").visible = true;
		(getChildByName("mcResultado") as gashaballResultadoGC).onCompra(_vals);
	}
	
	public void onShowCompra()
	{
		visible = true;
	}
}
