/*
 * Shows what a gashaball purchase produced. onCompra spawns the court and a clone of the team's
 * player carrying a GashaPlayer to play the shot, hides the main screen's header, container and
 * background, adds the won cloth to the team and fills the panel through updateSelected. The
 * accept button reverses this: it restores those three children, destroys the court and player
 * clones and unloads the parent movie. updateSelected reads the cloth descriptor for name, level,
 * type, up to four modifiers, a preview chosen by type and an optional duration.
 */
using UnityEngine;
using System.Collections;

public class gashaballResultadoGC : newSprite
{
	/// <summary>
	/// Index into the current team's player list for the model that takes the shot.
	/// </summary>
	private const int ID_PLAYER = 1;
	
	GameObject m_player = null;
	GameObject m_court  = null;
	
	public void onFrame0()
	{
	}
	
	public void onCompra(System.Collections.Hashtable _vals)
	{
		// The handler reads the fields when clicked, so it destroys whichever court and player
		// onCompra created last.
		getChildByName("botAceptar").onRelease = delegate(newCharacter _this)
		{
			(mainGC.instance.getChildByName("mcCabecera")).visible = true;
			(mainGC.instance.getChildByName("mcContenedor")).visible = true;
			(mainGC.instance.getChildByName("mcPrimerFondo")).visible = true;
			Destroy(m_court);
			Destroy(m_player);
			(parent as newSprite).unloadMovie();
		};

		// Relies on the GashaballCourt pack already being loaded, as the purchase panel streams
		// it.
		m_court = Instantiate(  StreamingDaemon.getPackFile("GashaballCourt").mainAsset) as GameObject;
      	m_court.name="GashaballCourt";
	    teamDescriptor.playerDescriptor pd = Stats.currentTeam.players[  ID_PLAYER ];
	    m_player = Instantiate(pd.gameObject) as GameObject;
	    // the squad's models are kept hidden (inactive) between renders; the clone must live to play
	    Utils.activeRecursive(m_player, true);
	    //this for animations
	    m_player.AddComponent<GashaPlayer>().init(m_court.transform);
		
		(mainGC.instance.getChildByName("mcCabecera")).visible = false;
		(mainGC.instance.getChildByName("mcContenedor")).visible = false;
		(mainGC.instance.getChildByName("mcPrimerFondo")).visible = false;
		// ropa0 must hold a numeric string; anything else makes int.Parse throw before the item is
		// added.
		teamDescriptor.itemDescriptor item = new teamDescriptor.itemDescriptor()
		{
			id			= int.Parse(_vals["ropa0"] as string),
			count		= 1
		};
		// Only when an id array is present does the item get a uid, taken from its first element,
		// and an expiry parsed from caduca.
		if(_vals.ContainsKey("id"))
		{
			item.uid	= int.Parse((_vals["id"] as string[])[0]);
			item.setEndDate(Stats.parseDate(_vals["caduca"] as string));
		}
		Stats.currentTeam.addCloth(item);
      	// The equip screen's visuals are refreshed only if that screen exists.
      	if(equiparGC.instance != null)
      	{
	        equiparGC.instance.updateItemsVisual();
      	}
		
		updateSelected(item.id);
	}
	
	void updateSelected(int _id)
    {
      clothDescriptor? cd = clothDescriptor.getByID(_id);
      // An unknown id returns early and leaves the panel as it was.
      if (cd == null)
      {
        // Not valid
        return;
      }
		
      clothDescriptor icd = (clothDescriptor) cd;
      getChildByName("mcNivel").userValue = icd.level;
      getChildByName("txtTipo").text = newLocalization.getTextByID(11103 + icd.type);
      getChildByName("txtNombre").text = newLocalization.getTextByID(11, icd.id).ToUpper();
      getChildByName("txtDescripcion").text = newLocalization.getTextByID(12, icd.id);

      // Update habilidades indicators
      newCharacter mc;
      for (int i=0; i<4; i++)
      {
        mc = getChildByName("mcIndicadorHabilidad" + i);
        clothDescriptor.Modifier mod = icd.modifiers[i];
        // Property 0 marks an empty modifier slot and hides its indicator; a value of exactly 0
        // shows both the green and the red mark. modifiers needs at least four entries.
        if (mod.property != 0)
        {
          mc.visible = true;
          mc.getChildByName("txtIndicador").text = tooltipObjetoGC.getValor(mod.modifier, mod.value);
          mc.getChildByName("txtHabilidad").text = tooltipObjetoGC.getPropiedad(mod.property);
          mc.getChildByName("mcIndicadorVerde").visible = (mod.value >= 0);
          mc.getChildByName("mcIndicadorRojo").visible = (mod.value <= 0);
        }
        else
        {
          mc.visible = false;
        }
      }

      // Visualize texture
      mc = getChildByName("mcTatooContainer");
      // Types 0 to 3 pick the preview, and any other type changes neither image. Each pack here is
      // used without a null check, so it must already be loaded.
      switch (icd.type)
      {
      case 0: // Tatoos
        // Load inner and mix tatto texture
        getChildByName("mcImagenObjeto").visible = false;
        mc.texture = StreamingDaemon.getPackFile("Tattoes").Load("Ftattoo" + icd.texture, typeof(Texture2D)) as Texture2D;
        mc.visible = true;
        break;
      case 1:
        mc.visible = false;
        GameObject go_zapa = Instantiate( StreamingDaemon.getPackFile("ModelsShop").Load("II_Shoes" + icd.model, typeof(GameObject)) ) as GameObject;
        // The name joins model and texture, so model 2 with texture 5 loads Shoes2_5; every
        // material of the shoe gets it plus a dark grey tint.
        Texture2D t2d = StreamingDaemon.getPackFile("Shoes").Load("Shoes" + icd.model + "_" + icd.texture, typeof(Texture2D)) as Texture2D;
        // Change model texture
        foreach (Material m in go_zapa.renderer.materials)
        {
          m.mainTexture = t2d;
          m.color = new Color(0.31f, 0.31f, 0.31f);
        }
        newObject3DGC m3ds = getChildByName("mcImagenObjeto") as newObject3DGC;
        m3ds.gameObject3d = go_zapa;
        m3ds.transform.localScale = new Vector3(500.0f, 500.0f, 500.1f);
        m3ds.visible = false;
        // Only the y of the local position changes; x and z keep their values.
        Vector3 vZapa = m3ds.transform.localPosition;
        vZapa.y = -405.0f;
        m3ds.transform.localPosition = vZapa;
        m3ds.transform.localRotation = Quaternion.Euler(281.0f, 171.0f, 18.0f);
        break;
      case 2:
        mc.visible = false;
        GameObject go_wrb = Instantiate( StreamingDaemon.getPackFile("ModelsShop").Load("II_Wristband", typeof(GameObject)) ) as GameObject;
        // Change model texture
        go_wrb.renderer.material.mainTexture = StreamingDaemon.getPackFile("Wristbands").Load("wristband" + icd.model + "_" + icd.texture, typeof(Texture2D)) as Texture2D;
        go_wrb.renderer.material.color = new Color(0.31f, 0.31f, 0.31f);
        newObject3DGC m3dw = getChildByName("mcImagenObjeto") as newObject3DGC;
        m3dw.gameObject3d = go_wrb;
        m3dw.transform.localScale = new Vector3(1200.0f, 1200.0f, 1200.01f);
        m3dw.visible = false;
        Vector3 vWrb = m3dw.transform.localPosition;
        vWrb.y = -310.0f;
        m3dw.transform.localPosition = vWrb;
        m3dw.transform.localRotation = Quaternion.Euler(293.0f, 241.5f, 296.5f);
        break;
      case 3:
        mc.visible = false;
        GameObject go_arb = Instantiate( StreamingDaemon.getPackFile("ModelsShop").Load("II_Armband", typeof(GameObject)) ) as GameObject;
        // Change model texture
        go_arb.renderer.material.mainTexture = StreamingDaemon.getPackFile("Armbands").Load("armband" + icd.model + "_" + icd.texture, typeof(Texture2D)) as Texture2D;
        go_arb.renderer.material.color = new Color(0.31f, 0.31f, 0.31f);
        newObject3DGC m3da = getChildByName("mcImagenObjeto") as newObject3DGC;
        m3da.gameObject3d = go_arb;
        m3da.transform.localScale = new Vector3(900.0f, 900.0f, 900.1f);
        m3da.visible = false;
        Vector3 vArb = m3da.transform.localPosition;
        vArb.y = -315.0f;
        m3da.transform.localPosition = vArb;
        m3da.transform.localRotation = Quaternion.Euler(296.0f, 46.0f, 123.5f);
        break;
      }

      // If timed cloth, set timer info
      mc = getChildByName("mcPila");
      // mcPila is optional; a usosDias of -1 hides it, and any other value is shown as the count.
      if (mc != null)
      {
        if (cd.Value.usosDias != -1)
        {
          mc.visible = true;
          newCharacter txtDuracion = mc.getChildByName("txtDuracion");
          txtDuracion.text = cd.Value.usosDias.ToString();
        }
        else
        {
          mc.visible = false;
        }
      }
	
	}
}
