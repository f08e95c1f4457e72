/*
 * Runs the confirmation dialog for buying or selling one shop item, from players and clothing to
 * cards, packs and gashaballs. The static buy and sell methods route to the instance that onFrame0
 * stores, and both end in _show. _show draws the artwork, name, unit price and quantity controls
 * for the item type and wires the accept button. Accepting posts team, quantity, coin and item to
 * a buy or sell web service, copies the returned balances into Stats, then patches or refetches
 * the team's inventory by the item's server type code. updatePrice and the two updateMasMenos
 * methods redraw the total and the plus and minus buttons whenever m_unids changes.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

// ReSharper disable CheckNamespace

public class confirmarCompraVentaGC : newSprite
{
    /// <summary>
    /// Item kinds the dialog handles. The member order matters: _show indexes the _tipos table by
    /// (int)_type to get the server type code, and the category label key is 11100 + (int)_type, so
    /// inserting or reordering members shifts both.
    /// </summary>
    public enum Types {
                        Players,
                        Equipation,
                        Cards,
                        Tatoos,
                        Sneakers,
                        Wristbands,
                        Armbands,
                        Packs,
                        Gasha
		    
                      }
	//Para luego eliminar el modelo de las zapatillas
	private GameObject m_current = null;
	
    /// <summary>
    /// Single instance registered by onFrame0. The static buy and sell methods call through it, so
    /// they can only run after that frame handler has set it.
    /// </summary>
    private static confirmarCompraVentaGC m_this = null;
    /// <summary>
    /// Unit price in the chosen coin for a purchase. _show sets it from the item's descriptor when
    /// the lookup finds one, and updatePrice multiplies it by m_unids.
    /// </summary>
    private int    m_price;
    /// <summary>
    /// Per-unit sale value: the duddies price scaled by Stats.sellPercent, or the bitoons price
    /// when the duddies price is 0. It is kept as a float so that updatePrice truncates only the
    /// final total.
    /// </summary>
    private float  m_sellPrice;
    /// <summary>
    /// Quantity being dealt. Each _show resets it to 1, the plus and minus handlers clamp it to
    /// 1.._max, and the accept handler reads it when the button is pressed.
    /// </summary>
    private int    m_unids;
    /// <summary>
    /// Quantity saved when the sell-all check turns on and restored when it turns off; only that
    /// check handler writes it.
    /// </summary>
    private int    m_antUnids;
    /// <summary>
    /// Price and quantity text fields of whichever panel _show made visible. updatePrice writes
    /// through them and skips either one that is null.
    /// </summary>
    private newCharacter m_precioTxt = null;
    private newCharacter m_cantidadTxt = null;

    public confirmarCompraVentaGC()
    {
    }

    /// <summary>
    /// Frame handler that registers this instance for the static buy and sell calls and starts the
    /// dialog hidden.
    /// </summary>
    public void onFrame0()
    {
		
        m_this = this;
        visible = false;
		
		//Destruímos el modelo actual cuando pulsamos la X de cerrar fuera del módulo, así no veremos más el modelo por ningún sitio
		onHide = (_this) =>
		{
			if(m_current != null)
			{
				Destroy(m_current);
				// The reference is cleared after Destroy, so a second hide does not try to destroy
				// the same object again.
				m_current = null;
			}
		};
    }

    /// <summary>
    /// Fills the dialog for one item and wires its buttons. _compra selects buy or sell. _max is
    /// the largest quantity allowed, and 1 means a fixed single-unit price panel. When _model is
    /// given it is instantiated rather than shown directly. _item is the owned copy being sold and
    /// is used only to send its uid.
    /// </summary>
    public void _show(Types _type, int _id, Coins _coin, int _max, GameObject _model, bool _compra, teamDescriptor.itemDescriptor _item = null)
    {
        // Every show starts at one unit, which is why both minus buttons start disabled further
        // down.
        m_unids = 1;
        visible = true;

        getChildByName("mcVelo").onRollOver = (newCharacter _this) => { };
        // Replaces any accept handler left by an earlier show. The closure captures this call's
        // type, id, coin, mode and item, but reads m_unids at press time, so quantity changes made
        // after showing are the ones sent.
        getChildByName("botAceptar").onRelease = (newCharacter _this) =>
                                                 {
                                                     // The loading overlay goes up before the request and
                                                     // is cleared in the response branches or in the
                                                     // error handler.
                                                     mainGC.showLoading = true;
                                                     WWWForm _params = new WWWForm();
                                                     _params.AddField( "equipo_id",  Stats.teamID.ToString());
                                                     _params.AddField( "unidades",   m_unids);
                                                     _params.AddField( "moneda",     (int)_coin);
                                                     // Server type code per Types member, indexed by enum
                                                     // value: Players 1, Equipation 2, Cards 5, Tatoos,
                                                     // Sneakers, Wristbands and Armbands 2, Packs 9,
                                                     // Gasha 10. The response switch below branches on
                                                     // these codes, so all clothing-like kinds share one
                                                     // path.
                                                     int[] _tipos = { 1, 2, 5, 2, 2, 2, 2, 9, 10 };
                                                     _params.AddField( "objeto_tipo", _tipos[(int)_type]);
					// How objeto_id is chosen. Selling a player (code 1) sends the id of the
					// team's player found by model _id. Selling an owned copy with a nonzero uid
					// sends that uid negated, so uid 37 becomes -37. Every other case, including
					// all purchases, sends the catalog id.
					if(_tipos[(int)_type] == 1 && !_compra) //Comprando un jugador no lleva id el objeto
						_params.AddField( "objeto_id", Stats.currentTeam.getPlayerByModelID(_id).id);
					else if(!_compra && _item != null && _item.uid != 0)
					{
						_params.AddField( "objeto_id", -_item.uid);
					}
						else
                                                     	_params.AddField( "objeto_id",   _id);
                                                     
                                                     // Posts the form to the buy or sell endpoint. The
                                                     // first delegate receives the raw response text on
                                                     // success, and the error delegate gets a code and a
                                                     // message.
                                                     newWSDaemon.callWS( _compra ? "/tiendaWS/comprar.jsp" : "/tiendaWS/vender.jsp",
                                                                         delegate(string _resp)
                                                                         {
                                                                             Debug.Log("_resp " + _resp);
                                                                             // The response is split on ';' into a table of named
                                                                             // fields. credito and puntos are parsed before any
                                                                             // inventory change, so both fields have to be
                                                                             // present in every buy or sell response.
                                                                             Hashtable _table = newWSDaemon.split(_resp, ';');
                                                                             // credito is parsed as a float with the invariant
                                                                             // culture, so a decimal point is read the same way
                                                                             // on any device locale, and the result is then
                                                                             // truncated: "125.9" gives 125 bitoons.
                                                                             Stats.currentTeam.bitoons = (int)float.Parse(_table["credito"] as string, System.Globalization.CultureInfo.InvariantCulture);
                                                                             Stats.currentTeam.duddies = int.Parse(_table["puntos"] as string);
                                                                             
                                                                             // The login info keeps its own string copy of the
                                                                             // bitoons. It is refreshed here along with the
                                                                             // header and shop coin displays, each updated only
                                                                             // if that screen exists.
                                                                             Stats.loginInfo["bitoones"] = Stats.currentTeam.bitoons.ToString();
                                                                             if(cabeceraGC.instance != null)
                                                                                 cabeceraGC.instance.updateCoins();
                                                                             if(tiendaGC.instance != null)
                                                                                 tiendaGC.instance.updateCoins();
                                                                             // Inventory follow-up by server type code. Every
                                                                             // branch hides the dialog itself except code 1,
                                                                             // whose hide happens in actualizaEquipo once the
                                                                             // team has been rebuilt.
                                                                             switch(_tipos[(int)_type])
                                                                             {
                                                                                 case 1:
                                                                                     // Player deal: the equip screen's selection index is
                                                                                     // reset to 0 and the full team lineup is fetched
                                                                                     // again. The loading overlay stays up through
                                                                                     // actualizaEquipo and its chained requests.
                                                                                     equiparGC.m_current = 0;

                                                                                     newWSDaemon.callWS(	"/publicWS/datos_equipo_alineacion.jsp", 
                                                                                                        	new newWSDaemon.WSValueEvent(actualizaEquipo), 
                                                                                                        	new newWSDaemon.WSErrorEvent(delegate(int _err, string _msg) 
                                                                                                                {
                                                                                                                    // A failure while refetching the lineup clears the
                                                                                                                    // overlay and shows the error code in a popup;
                                                                                                                    // dismissing the popup resets the game.
                                                                                                                    mainGC.showLoading = false;
                                                                                                                    popupGC.instance.showPopup( popupGC.Mode.Aceptar, 
                                                                                                                                                string.Format(newLocalization.getTextByID(10188), _err),
                                                                                                                                                delegate(newCharacter _chr) 
                                                                                                                                                { 
                                                                                                                                                    mainGC.resetGame(true); 
                                                                                                                                                }
                                                                                                                                              );
                                                                                                                }), 
                                                                                                        "idEquipo", 
                                                                                                        Stats.currentTeam.id.ToString()
                                                                                                      );
                                                                                     break;
                                                                                 // For clothing, the inventory is patched locally and
                                                                                 // nothing is fetched again. The descriptor carries
                                                                                 // the catalog id and the quantity dealt, and a sold
                                                                                 // copy's own uid.
                                                                                 case 2:
                                                                                     mainGC.showLoading = false;
                                                                                     teamDescriptor.itemDescriptor _itemVar = new teamDescriptor.itemDescriptor{ id = _id, uid = !_compra && _item != null ? _item.uid : 0, count = m_unids };
                                                                                     if(_compra)
                                                                                     {
                                                                                         // When the purchase response includes an id field,
                                                                                         // the first element of that value becomes the new
                                                                                         // copy's uid, and caduca is parsed as its end date.
                                                                                         // Without that field the item is added with uid 0
                                                                                         // and no end date is set here.
                                                                                         if(_table.ContainsKey("id"))
                                                                                         {
                                                                                             _itemVar.uid = int.Parse((_table["id"] as string[])[0]);
                                                                                             _itemVar.setEndDate(Stats.parseDate(_table["caduca"] as string));
                                                                                         }
                                                                                         Stats.currentTeam.addCloth( _itemVar );
                                                                                     }
                                                                                     else
                                                                                         Stats.currentTeam.extractCloth( _itemVar );
                                                                                     // The equip screen's item visuals and page controls
                                                                                     // are refreshed only if that screen currently
                                                                                     // exists.
                                                                                     if(equiparGC.instance != null)
                                                                                     {
                                                                                         equiparGC.instance.updateItemsVisual();
                                                                                         equiparGC.instance.updateControlsPageItems();
                                                                                     }
                                                                                     // Closing happens after the local patch, so the
                                                                                     // inventory is already updated by the time the
                                                                                     // dialog disappears.
                                                                                     visible = false;
                                                                                     break;
                                                                                 // Cards: m_unids copies of card _id are added or
                                                                                 // removed, so selling 3 of card 12 calls
                                                                                 // extractCard(12, 3). Any open equip or card screen
                                                                                 // is then refreshed.
                                                                                 case 5:
                                                                                     mainGC.showLoading = false;
                                                                                     if(_compra)
                                                                                         Stats.currentTeam.addCard( _id, m_unids );
                                                                                     else
                                                                                         Stats.currentTeam.extractCard( _id, m_unids );
                                                                                     if(equiparGC.instance != null)
                                                                                         equiparGC.instance.refreshCards();
                                                                                     
                                                                                     if(cartasGC.instance != null)
                                                                                         cartasGC.instance.refresh();
                                                                                     
                                                                                     visible = false;
                                                                                     break;
                                                                                 // Packs: only a purchase changes anything. The
                                                                                 // response names six cards, carta1 to carta6, and
                                                                                 // each is stored in packCartasGC.m_cartas and added
                                                                                 // once to the team.
                                                                                 case 9:
                                                                                     if(_compra)
                                                                                     {
                                                                                         Debug.Log("_resp " + _resp);
                                                                                         for(int i = 0; i < 6; ++i)
                                                                                         {
                                                                                             packCartasGC.m_cartas[i] = int.Parse(_table["carta" + (i+1)] as string);
                                                                                             Stats.currentTeam.addCard( packCartasGC.m_cartas[i], 1 );
                                                                                         }
                                                                                         if(equiparGC.instance != null)
                                                                                             equiparGC.instance.refreshCards();
                                                                                         
                                                                                         if(cartasGC.instance != null)
                                                                                             cartasGC.instance.refresh();
                                                                                         // The pack-opening movie loads into the popup
                                                                                         // container, and the loading overlay is cleared only
                                                                                         // once that movie has loaded.
                                                                                         newRoot.loadMovie( "packCartas",
                                                                                                            delegate(newCharacter _this2) 
                                                                                                            { 
                                                                                                                mainGC.showLoading = false; 
                                                                                                            },
                                                                                                            mainGC.mc_contenedorPopup
                                                                                                          );
                                                                                     }
                                                                                     // The dialog closes right away, while the pack movie
                                                                                     // may still be loading.
                                                                                     visible = false;
                                                                                     break;
                                                                                 // Gashaball purchase: the whole parsed response
                                                                                 // table is handed to the gashaball screen. This
                                                                                 // branch calls gashaballGC.instance directly, so
                                                                                 // that screen has to be present when a gashaball is
                                                                                 // bought.
                                                                                 case 10:
                                                                                     if(_compra)
                                                                                     {
                                                                                         mainGC.showLoading = false;
                                                                                         gashaballGC.instance.onCompra(_table);
                                                                                     }
                                                                                     visible = false;
                                                                                     break;
                                                                                 default:
                                                                                     // Any other type code just closes the dialog.
                                                                                     visible = false;
                                                                                     break;
                                                                             }
                                                                         	}, 
                                                                         	new newWSDaemon.WSErrorEvent(delegate(int _err, string _msg) 
                                                                                    { 
                                                                                        // A failed buy or sell call changes no balances: it
                                                                                        // clears the overlay and shows the error code, and
                                                                                        // dismissing the popup resets the game.
                                                                                        mainGC.showLoading = false;
                                                                                        popupGC.instance.showPopup( popupGC.Mode.Aceptar,
                                                                                                                    string.Format(newLocalization.getTextByID(10188), _err),
                                                                                                                    delegate(newCharacter _chr) 
                                                                                                                    { 
                                                                                                                        mainGC.resetGame(true); 
                                                                                                                    });
                                                                                    }
                                                                                    ),
                                                                         	_params
                                                                       	);
                                                 };

        // Cancel and the close button share one handler that only hides the dialog; no request is
        // sent.
        newCharacter _no = getChildByName("botCancelar");
        newCharacter.mouseEvent _leave = (newCharacter _this) => { visible = false; };
        getChildByName("botCerrar").onRelease = _leave;
        _no.onRelease = _leave;

	  	// Artwork holders for the flat item kinds. For each type handled below, exactly one of
	  	// these, or the 3D viewer, is made visible.
	  	newCharacter _mcGasha = getChildByName("mcGashaball");
        newCharacter _mcPack  = getChildByName("mcPack");
        newCharacter _mcTatoo = getChildByName("mcTatoo");
        newCharacter _mcCarta = getChildByName("mcCarta");

        // Viewer for player and clothing models. _obj3dText gathers the item name in every branch
        // and is written to txtNombre at the end.
        newObject3DGC _mcObjeto3d = getChildByName("mcObjeto3d") as newObject3DGC;
        string _obj3dText = string.Empty;

		// Sneakers show mcZapatillas, gashaballs show neither backdrop, and every other type shows
		// mcBrazaleteSombra.
		if (_type == Types.Sneakers)
		{
                getChildByName("mcZapatillas").visible = true;
                getChildByName("mcBrazaleteSombra").visible = false;
		}
		else if (_type == Types.Gasha)
		{
                getChildByName("mcZapatillas").visible = false;
                getChildByName("mcBrazaleteSombra").visible = false;
		}
		else
		{
                getChildByName("mcZapatillas").visible = false;
                getChildByName("mcBrazaleteSombra").visible = true;
		}

		// The mcPila badge starts hidden. It is shown only for purchases of sneakers, wristbands
		// or armbands whose usosDias is not -1.
		getChildByName("mcPila").visible = false;

		// First pass by type. It sets artwork, textures and prices for cards, packs, tattoos and
		// gashaballs, and builds models and the duration badge for clothing. Player handling and
		// clothing prices come in the second switch.
		switch (_type)
		{
                case Types.Cards:
                    _mcGasha.visible = false;
                    _mcPack.visible = false;
                    _mcObjeto3d.visible = false;
                    _mcTatoo.visible = false;
                    _mcCarta.visible = true;
                    _mcCarta.userValue = _id;

                    // Descriptor lookups return a nullable value. When the id is unknown, no price
                    // is set here and the card name stays empty.
                    cardDescriptor? _card = cardDescriptor.getByID(_id);
                    if(_card != null)
                    {
                        cardDescriptor _card_ = _card.Value;
                        _obj3dText = newLocalization.getTextByID(22, _card_.image).ToUpper();
                        // A _coin of zero picks the bitoons price and any other value the duddies
                        // price. The sale value is the duddies price times Stats.sellPercent, or
                        // the bitoons price when duddies is 0: with duddies 200 and a sellPercent
                        // of 0.5, each unit sells for 100.
                        m_price = _coin == 0 ? _card_.bitoons : _card_.duddies;
                        m_sellPrice = _card_.duddies != 0 ? _card_.duddies * Stats.sellPercent : _card_.bitoons;
                    }
                    break;
                case Types.Packs:
                    _mcGasha.visible = false;
                    _mcObjeto3d.visible = false;
                    _mcTatoo.visible = false;
                    _mcCarta.visible = false;
                    _mcPack.visible = true;
                    packDescriptor? _pack = packDescriptor.getByID(_id);
                    if(_pack != null)
                    {
                        // Pack art is loaded from the Cartas pack file by category, so category 3
                        // loads FPack3.
                        _mcPack.texture = StreamingDaemon.getPackFile("Cartas").Load("FPack" + _pack.Value.category, typeof (Texture2D)) as Texture2D;

                        m_price = _coin == 0 ? _pack.Value.bitoons : _pack.Value.duddies;
                        m_sellPrice = _pack.Value.duddies != 0 ? _pack.Value.duddies * Stats.sellPercent : _pack.Value.bitoons;
                    }
                    // The pack name is looked up by id outside the null check, so it is set even
                    // when the descriptor is missing.
                    _obj3dText = newLocalization.getTextByID(25, _id).ToUpper();
                    break;
                case Types.Tatoos:
                    _mcGasha.visible = false;
                    _mcObjeto3d.visible = false;
                    _mcCarta.visible = false;
                    _mcPack.visible = false;
                    _mcTatoo.visible = true;
                    clothDescriptor? _tatoo = clothDescriptor.getByID(_id);
                    if(_tatoo != null)
                    {
                        // The tattoo image is loaded from the Tattoes pack by the descriptor's
                        // texture value, so texture 4 loads Ftattoo4.
                        _mcTatoo.texture = StreamingDaemon.getPackFile("Tattoes").Load("Ftattoo" + _tatoo.Value.texture, typeof (Texture2D)) as Texture2D;
                        m_price = _coin == 0 ? _tatoo.Value.bitoons : _tatoo.Value.duddies;
                        m_sellPrice = _tatoo.Value.duddies != 0 ? _tatoo.Value.duddies * Stats.sellPercent : _tatoo.Value.bitoons;
                    }
                    // The name goes to txtNombre here and again, through _obj3dText, at the end of
                    // _show.
                    string _tatooName = newLocalization.getTextByID(11, _id).ToUpper();
                    getChildByName("txtNombre").text = _tatooName;
                    _obj3dText = _tatooName;
                    break;
                case Types.Sneakers:
                    {
                        clothDescriptor? _sneakerDesc = clothDescriptor.getByID(_id);
                        if (_sneakerDesc != null)
                        {
                            clothDescriptor _sneakers = _sneakerDesc.Value;
                            // A usosDias of -1 hides the duration. Any other value is printed in
                            // the mcPila badge, and only when buying.
                            if (_compra && _sneakers.usosDias != -1)
                            {
                                getChildByName("mcPila.txtDuracion").text = _sneakers.usosDias.ToString();
                                getChildByName("mcPila").visible = true;
                            }
                            // Without a model from the caller, one is built here from shop assets
                            // and kept in m_current, which the second switch then hands to the
                            // viewer.
                            if (_model == null)
                            {
                                //Cargamos el modelo de las zapatillas antes para poder ponerles la textura, ya que el modelo de la tienda vendrá sin textura
                                m_current = Instantiate(StreamingDaemon.getPackFile("ModelsShop").Load("II_Shoes" + _sneakers.model, typeof(GameObject))) as GameObject;

                                //Le añadimos al modelo la textura de las zapatillas para que no se vena diferentes
                                Texture2D _shoeTex = StreamingDaemon.getPackFile("Shoes").Load("Shoes" + _sneakers.model + "_" + _sneakers.texture, typeof (Texture2D)) as Texture2D;
                                // The sneaker model can carry several materials, so each one gets
                                // the texture and the tint. Wristbands and armbands below set only
                                // the renderer's main material.
                                foreach (Material material in m_current.renderer.materials)
                                {
                                    material.mainTexture = _shoeTex;
                                    //Le añadimos una mezcla de colores clara para poder distinguir el color de las zapatillas que teníamos con el nuevo
                                    material.color = new Color(0.31f, 0.31f, 0.31f);
                                }
                            }
                        }
                    }
                    break;
                case Types.Wristbands:
                    {
                        // Same flow as sneakers, but the shop model name is fixed. The texture is
                        // picked by model and texture value, so model 2 with texture 5 loads
                        // wristband2_5.
                        clothDescriptor? _wristbands = clothDescriptor.getByID(_id);
                        if (_wristbands != null)
                        {
                            clothDescriptor _wristband = _wristbands.Value;
                            if (_compra && _wristband.usosDias != -1)
                            {
                                getChildByName("mcPila.txtDuracion").text = _wristband.usosDias.ToString();
                                getChildByName("mcPila").visible = true;
                            }
                            if (_model == null)
                            {
                                //Cargamos el modelo de la muñequera antes para poder ponerle la textura, ya que el modelo de la tienda vendrá sin textura
                                m_current = Instantiate(StreamingDaemon.getPackFile("ModelsShop").Load("II_Wristband", typeof(GameObject))) as GameObject;

                                //Le añadimos al modelo la textura de la muñequera para que no se vena diferentes
                                m_current.renderer.material.mainTexture = StreamingDaemon.getPackFile("Wristbands").Load("wristband" + _wristband.model + "_" + _wristband.texture, typeof (Texture2D)) as Texture2D;
                                m_current.renderer.material.color = new Color(0.31f, 0.31f, 0.31f);
                            }
                        }
                    }
                    break;
                case Types.Armbands:
                    {
                        // Same flow as wristbands, with the armband model and an armband texture
                        // such as armband1_3 for model 1 and texture 3.
                        clothDescriptor? _armbands = clothDescriptor.getByID(_id);
                        if (_armbands != null)
                        {
                            clothDescriptor _armband = _armbands.Value;
                            if (_compra && _armband.usosDias != -1)
                            {
                                getChildByName("mcPila.txtDuracion").text = _armband.usosDias.ToString();
                                getChildByName("mcPila").visible = true;
                            }
                            if (_model == null)
                            {
                                //Cargamos el modelo del brazalete antes para poder ponerle la textura, ya que el modelo de la tienda vendrá sin textura
                                m_current = Instantiate(StreamingDaemon.getPackFile("ModelsShop").Load("II_Armband", typeof(GameObject))) as GameObject;

                                //Le añadimos al modelo la textura del brazalete para que no se vena diferentes
                                m_current.renderer.material.mainTexture = StreamingDaemon.getPackFile("Armbands").Load("armband" + _armband.model + "_" + _armband.texture, typeof (Texture2D)) as Texture2D;
                                m_current.renderer.material.color = new Color(0.31f, 0.31f, 0.31f);
                            }
                        }
                    }
                    break;
                case Types.Gasha:
                    // The gashaball image is loaded by descriptor id, so id 4 loads Gashapon4.
                    _mcGasha.visible = true;
                    _mcObjeto3d.visible = false;
                    _mcTatoo.visible = false;
                    _mcCarta.visible = false;
                    _mcPack.visible = false;
                    gashaDescriptor? _gasha = gashaDescriptor.getByID(_id);
                    if(_gasha != null)
                    {
                        _mcGasha.texture = StreamingDaemon.getPackFile("Gashaballs").Load("Gashapon" + _gasha.Value.id, typeof (Texture2D)) as Texture2D;
                        
                        m_price = _coin == 0 ? _gasha.Value.bitoons : _gasha.Value.duddies;
                        m_sellPrice = _gasha.Value.duddies != 0 ? _gasha.Value.duddies * Stats.sellPercent : _gasha.Value.bitoons;
                    }
                    // Like packs, the gashaball name is set even when the descriptor lookup fails.
                    _obj3dText = newLocalization.getTextByID(27, _id).ToUpper();
                    break;
		}

		// Second pass for the 3D kinds. It puts a model in the viewer, applies a default
		// placement, and then sets placement, price and name per type.
		switch(_type)
		{
		    case Types.Players:
		    case Types.Sneakers:
		    case Types.Wristbands:
		    case Types.Armbands:
                    // The animation is cleared first so that only players, below, get one.
                    _mcObjeto3d.play = null;
                    // A model from the caller is copied with Instantiate and the copy is tracked
                    // in m_current, so the onHide handler destroys the copy instead of the
                    // caller's object. Otherwise the model built in the first switch is used.
                    if(_model != null)
                        m_current = _mcObjeto3d.gameObject3d = Instantiate( _model ) as GameObject;
                    else
                        _mcObjeto3d.gameObject3d = m_current;
                    _mcGasha.visible = false;
                    _mcObjeto3d.visible = true;
                    _mcCarta.visible = false;
                    _mcPack.visible = false;
                    _mcTatoo.visible = false;
                    if(_mcObjeto3d != null)
                    {
                        // Default viewer placement. The clothing cases overwrite scale and
                        // rotation and part of the position.
                        _mcObjeto3d.transform.localPosition = new Vector3(180, -448, 1);
                        _mcObjeto3d.transform.localRotation = Quaternion.Euler(0, 180, 0);
                        _mcObjeto3d.transform.localScale = new Vector3(130, 130, 130);
                    }

                    switch(_type)
                    {
                        case Types.Players:
                            playerModelDescriptor? _player = playerModelDescriptor.getByID(_id);
                            if(_player != null)
                            {
                                m_price = _coin == 0 ? _player.Value.bitoons : _player.Value.duddies;
                                m_sellPrice = _player.Value.duddies != 0 ? _player.Value.duddies * Stats.sellPercent : _player.Value.bitoons;
                                _obj3dText = _player.Value.nick.ToUpper();
                            }
                            // Players idle with one of two animations, picked at random with
                            // roughly even odds.
                            _mcObjeto3d.play = (UnityEngine.Random.value > 0.5f) ? "IdleRelax02" : "IdleRelax";
                            break;
                        case Types.Sneakers:
                            // Sneakers replace x and y of the default position and keep its z of
                            // 1.
                            _mcObjeto3d.transform.localScale = new Vector3(500, 500, 500.1f);
                            Vector3 _pos = _mcObjeto3d.transform.localPosition;
                            _pos.x = 223;
                            _pos.y = -435;
                            _mcObjeto3d.transform.localPosition = _pos;
                            _mcObjeto3d.transform.localRotation = Quaternion.Euler(281, 171, 18);
                            clothDescriptor? _cloth = clothDescriptor.getByID(_id);
                            if(_cloth != null)
                            {
                                m_price = _coin == 0 ? _cloth.Value.bitoons : _cloth.Value.duddies;
                                m_sellPrice = _cloth.Value.duddies != 0 ? _cloth.Value.duddies * Stats.sellPercent : _cloth.Value.bitoons;
                            }
                            _obj3dText = newLocalization.getTextByID(11, _id).ToUpper();
                            break;
                        case Types.Armbands:
                            // Armbands change only y, keeping the default x of 180 and z of 1.
                            _mcObjeto3d.transform.localScale = new Vector3(900, 900, 900.1f);
                            Vector3 _pos1 = _mcObjeto3d.transform.localPosition;
                            _pos1.y = -258;
                            _mcObjeto3d.transform.localPosition = _pos1;
                            _mcObjeto3d.transform.localRotation = Quaternion.Euler(296, 46, 123.5f);
                            clothDescriptor? _cloth1 = clothDescriptor.getByID(_id);
                            if(_cloth1 != null)
                            {
                                m_price = _coin == 0 ? _cloth1.Value.bitoons : _cloth1.Value.duddies;
                                m_sellPrice = _cloth1.Value.duddies != 0 ? _cloth1.Value.duddies * Stats.sellPercent : _cloth1.Value.bitoons;
                            }
                            _obj3dText = newLocalization.getTextByID(11, _id).ToUpper();
                            break;
                        case Types.Wristbands:
                            // Wristbands, like armbands, change only y of the default position.
                            _mcObjeto3d.transform.localScale = new Vector3(1200, 1200, 1200.01f);
                            Vector3 _pos2 = _mcObjeto3d.transform.localPosition;
                            _pos2.y = -258;
                            _mcObjeto3d.transform.localPosition = _pos2;
                            _mcObjeto3d.transform.localRotation = Quaternion.Euler(293, 241.5f, 296.5f);
                            clothDescriptor? _cloth2 = clothDescriptor.getByID(_id);
                            if(_cloth2 != null)
                            {
                                m_price = _coin == 0 ? _cloth2.Value.bitoons : _cloth2.Value.duddies;
                                m_sellPrice = _cloth2.Value.duddies != 0 ? _cloth2.Value.duddies * Stats.sellPercent : _cloth2.Value.bitoons;
                            }
                            _obj3dText = newLocalization.getTextByID(11, _id).ToUpper();
                            break;
                    }
                    break;
		}

        // Every type's name is written here. A type that no case handles, such as Equipation, gets
        // an empty name.
        getChildByName("txtNombre").text = _obj3dText;

        // The headline and intro texts come from fixed localization keys chosen by mode.
        if(!_compra)
        {
            getChildByName("txtConfirma").text = newLocalization.getTextByID(10190);
            getChildByName("txtTextoIntroduccion").text = newLocalization.getTextByID(10191);
        }
        else
        {
            getChildByName("txtConfirma").text = newLocalization.getTextByID(10192);
            getChildByName("txtTextoIntroduccion").text = newLocalization.getTextByID(10193);
        }

        // The category label key is 11100 plus the enum value, so Cards (2) reads key 11102 and
        // Gasha (8) reads 11108.
        getChildByName("txtCategoria").text = newLocalization.getTextByID(11100 + (int)_type);

        newCharacter _mcCantidadCompra = getChildByName("mcCantidadCompra");
        newCharacter _mcCantidadVenta = getChildByName("mcCantidadVenta");
        newCharacter _mcPrecio = getChildByName("mcPrecio");

        // A limit of one uses the plain price panel and wires no quantity buttons. Otherwise the
        // buy or sell quantity panel is shown and wired.
        if(_max == 1)
        {
            _mcCantidadCompra.visible = false;
            _mcCantidadVenta.visible = false;
            _mcPrecio.visible = true;
            m_precioTxt = _mcPrecio.getChildByName("txtPrecio");
        }
        else
        {
            _mcPrecio.visible = false;

            if(_compra)
            {
                _mcCantidadVenta.visible = false;
                _mcCantidadCompra.visible = true;
                m_precioTxt = _mcCantidadCompra.getChildByName("mcPrecio.txtPrecio");
                m_cantidadTxt = _mcCantidadCompra.getChildByName("txtCantidad");
                // Minus starts disabled because the quantity starts at 1. updateMasMenosCompra at
                // the end of _show settles the final button state.
                _mcCantidadCompra.getChildByName("botMenos").enable = false;
                // Each press steps the quantity and clamps it to 1.._max: with _max 5, a plus at 5
                // yields 6 and is clamped back to 5. The buttons and the total are then redrawn.
                _mcCantidadCompra.getChildByName("botMenos").onRelease = delegate(newCharacter _this)
                                                                         {
                                                                             m_unids--;
                                                                             if(m_unids <= 1)
                                                                                 m_unids = 1;
                                                                             updateMasMenosCompra(_max);
                                                                             updatePrice(_coin, true);
                                                                         };
                _mcCantidadCompra.getChildByName("botMas").onRelease = delegate(newCharacter _this)
                                                                       {
                                                                           m_unids++;
                                                                           if(m_unids >= _max)
                                                                               m_unids = _max;
                                                                           updateMasMenosCompra(_max);
                                                                           updatePrice(_coin, true);
                                                                       };
            }
            else
            {
                _mcCantidadCompra.visible = false;
                _mcCantidadVenta.visible = true;
                m_precioTxt = _mcCantidadVenta.getChildByName("mcPrecio.txtPrecio");
                m_cantidadTxt = _mcCantidadVenta.getChildByName("txtCantidad");
                // The check's userValue is reset to false for every sale shown.
                _mcCantidadVenta.getChildByName("botCheck").userValue = false;
                // When the check reads true, the current quantity is saved and the quantity jumps
                // to _max; when it reads false, the saved quantity comes back. For example 2 goes
                // to a _max of 7 and back to 2.
                _mcCantidadVenta.getChildByName("botCheck").onRelease = delegate(newCharacter _this)
                                                                        {
                                                                            if((bool)_this.userValue)
                                                                            {
                                                                                m_antUnids = m_unids;
                                                                                m_unids = _max;
                                                                                updateMasMenosVenta(_max);
                                                                            }
                                                                            else
                                                                            {
                                                                                m_unids = m_antUnids;
                                                                                updateMasMenosVenta(_max);
                                                                            }
                                                                            updatePrice(_coin, false);
                                                                        };
                _mcCantidadVenta.getChildByName("botMenos").enable = false;
                _mcCantidadVenta.getChildByName("botMenos").onRelease = delegate(newCharacter _this)
                                                                        {
                                                                            m_unids--;
                                                                            if(m_unids <= 1)
                                                                                m_unids = 1;
                                                                            updateMasMenosVenta(_max);
                                                                            updatePrice(_coin, false);
                                                                        };
                _mcCantidadVenta.getChildByName("botMas").onRelease = delegate(newCharacter _this)
                                                                      {
                                                                          m_unids++;
                                                                          if(m_unids >= _max)
                                                                              m_unids = _max;
                                                                          updateMasMenosVenta(_max);
                                                                          updatePrice(_coin, false);
                                                                      };
            }
        }
        // Draws the starting total and both sets of plus and minus buttons. Both updaters run in
        // either mode, so the hidden panel's buttons are set as well.
        updatePrice(_coin, _compra);
        updateMasMenosCompra(_max);
        updateMasMenosVenta(_max);
    }

    /// <summary>
    /// Shows the quantity and the total for it, then sets whether accept is enabled. A purchase
    /// totals m_price * m_unids. A sale truncates m_sellPrice * m_unids, so 100.5 * 3 = 301.5 gives
    /// 301.
    /// </summary>
    private void updatePrice(Coins _coin, bool _compra)
    {
        if(m_cantidadTxt != null)
            m_cantidadTxt.text = m_unids.ToString();
        int _total;
        if(_compra)
            _total = m_price * m_unids;
        else
            _total = (int)(m_sellPrice * m_unids);
        if(m_precioTxt != null)
        {
            m_precioTxt.text = Utils.currency(_total, _coin, false);
            m_precioTxt.color = _coin == 0 ? Utils.ColorBitoons : Utils.ColorDuddies;
        }
        // Sales can always be accepted. Purchases are accepted only when the balance in the chosen
        // coin covers the total: 3 units at 50 bitoons need 150, so a balance of 120 disables the
        // button.
        getChildByName("botAceptar").enable = !_compra || (_coin == 0 ? Stats.currentTeam.bitoons >= _total : Stats.currentTeam.duddies >= _total);
    }

    /// <summary>
    /// Opens the dialog to buy item _id in coin _coin. With the default arguments it shows a
    /// single-unit price and no model.
    /// </summary>
    public static void buy(Types _type, int _id, Coins _coin, int _max = 1, GameObject _model = null)
    {
		m_this._show(_type, _id, _coin, _max, _model, true);
    }

    /// <summary>
    /// Opens the dialog to sell an owned item. The local _id holds the quantity limit, not an id:
    /// it becomes _show's _max, while _item.id is what gets passed as the id.
    /// </summary>
    public static void sell(Types _type, teamDescriptor.itemDescriptor _item, int _max = 1, GameObject _model = null)
    {
        int _id = 1;
        teamDescriptor.itemDescriptor _item2 = null;

		switch(_type)
		{
		    // Cards: the limit is the count on the team's card entry with the same id as the item.
		    case Types.Cards:  
                _id = Stats.currentTeam.cards.Find(delegate(teamDescriptor.itemDescriptor _card) { return _card.id == _item.id; } ).count;
                break;
		    // Players are sold one at a time.
		    case Types.Players:
                _id = 1;
                break;
		    default:
            {
                // Other kinds look up the owned cloth entry, by catalog id when uses is -1 and
                // otherwise by uid so one specific copy is matched. If no entry is found the
                // dialog is not shown.
                if (_item.uses == -1)
                {
                    _item2 = Stats.currentTeam.clothes.Find(
                            delegate(teamDescriptor.itemDescriptor _cloth)
                            {
                                return _cloth.id == _item.id;
                            });
                }
                else
                {
                    _item2 = Stats.currentTeam.clothes.Find(
                            delegate (teamDescriptor.itemDescriptor _cloth)
                            {
                                return _cloth.uid == _item.uid;
                            });
                }
                if(_item2 == null)
                    return;
                _id = _item2.count;
                break;
            }
		}

		// Sales always use duddies as the coin. _item2 stays null for cards and players, so only
		// clothing can send a negated uid.
		m_this._show(_type, _item.id, Coins.Duddies, _id, _model, false, _item2);
    }

    /// <summary>
    /// Enables both buy-panel buttons and then narrows them. A limit below 1 disables both, being
    /// at the limit leaves only minus, and being at 1 leaves only plus. The limit is checked before
    /// 1, so with _max 1 and one unit, minus stays enabled.
    /// </summary>
    public void updateMasMenosCompra(int _max)
    {
        newCharacter _mcCantidadCompra = getChildByName("mcCantidadCompra");
        _mcCantidadCompra.getChildByName("botMenos").enable = true;
        _mcCantidadCompra.getChildByName("botMas").enable = true;
        if(_max < 1)
        {
            _mcCantidadCompra.getChildByName("botMenos").enable = false;
            _mcCantidadCompra.getChildByName("botMas").enable = false;
        }
        else if(m_unids == _max)
        {
            _mcCantidadCompra.getChildByName("botMenos").enable = true;
            _mcCantidadCompra.getChildByName("botMas").enable = false;
        }
        else if(m_unids == 1)
        {
            _mcCantidadCompra.getChildByName("botMenos").enable = false;
            _mcCantidadCompra.getChildByName("botMas").enable = true;
        }
    }

    /// <summary>
    /// Same rules as updateMasMenosCompra, applied to the sell panel's buttons.
    /// </summary>
    public void updateMasMenosVenta(int _max)
    {
        newCharacter _mcCantidadVenta = getChildByName("mcCantidadVenta");
        _mcCantidadVenta.getChildByName("botMenos").enable = true;
        _mcCantidadVenta.getChildByName("botMas").enable = true;
        if(_max < 1)
        {
            _mcCantidadVenta.getChildByName("botMenos").enable = false;
            _mcCantidadVenta.getChildByName("botMas").enable = false;
        }
        else if(m_unids == _max)
        {
            _mcCantidadVenta.getChildByName("botMenos").enable = true;
            _mcCantidadVenta.getChildByName("botMas").enable = false;
        }
        else if(m_unids == 1)
        {
            _mcCantidadVenta.getChildByName("botMenos").enable = false;
            _mcCantidadVenta.getChildByName("botMas").enable = true;
        }
    }

    /// <summary>
    /// Completes a player buy or sell. The team parsed from the response becomes Stats.currentTeam,
    /// is marked fake, and is rebuilt by TeamRenderer, and the card and wardrobe data are then
    /// fetched into it.
    /// </summary>
    private void actualizaEquipo(string _resp2)
    {
        equiparGC.m_current = 0;
        // The previous team is held until the rebuild callback, so it is released only after the
        // new one has been built.
        teamDescriptor _oldTeam = Stats.currentTeam;
        Stats.currentTeam = teamDescriptor.parseDescriptor(_resp2);
        Stats.currentTeam.fake = true;

        // The callback refreshes each screen's player list, updates the shop player module's
        // selection when that module is present, releases the old team and closes the dialog.
        TeamRenderer.createTeam(Stats.currentTeam, false, delegate
                                                          {
                                                              inicioGC.refreshPlayers();
                                                              plantillaGC.refreshPlayers();
                                                              equiparGC.refreshPlayers();
                                                              if(tiendaGC.instance != null)
                                                              {
                                                                  moduloJugadoresGC _moduloJugadores = tiendaGC.instance.getChildByName("mcContenedor.moduloJugadores") as moduloJugadoresGC;
                                                                  if(_moduloJugadores != null)
                                                                      _moduloJugadores.updateSelected();
                                                              }
                                                              if(inicioGC.instance != null)
                                                                  inicioGC.refreshPlayers();
                                                              if(PVEGC.instance != null)
                                                                  PVEGC.refreshPlayers();
                                                              _oldTeam.release();
                                                              visible = false;
                                                          },
                                                          100
                                                         );

        // This request is started right after createTeam is called, without waiting for its
        // callback. Cards are fetched first, then the wardrobe, each parsed into the current team,
        // and the loading overlay clears only once the wardrobe arrives.
        newWSDaemon.callWS("/publicWS/consultar_carta_equipo.jsp",
                            delegate(string _resp3) 
                            {
                                //Actualiza cartas
                                teamDescriptor.parseCardsDescriptor(_resp3, Stats.currentTeam);
                                newWSDaemon.callWS( "/publicWS/consultar_armario_equipo.jsp",
                                                    delegate(string _resp4) 
                                                    {
                                                        //Actualiza ropa
                                                        teamDescriptor.parseInventoryDescriptor(_resp4, Stats.currentTeam);
                                                        mainGC.showLoading = false;
                                                    },
                                                    new newWSDaemon.WSErrorEvent(delegate(int _err, string _msg) { mainGC.showLoading = false;
                                                                                                                   // A wardrobe fetch failure clears the overlay and
                                                                                                                   // shows the error code; dismissing the popup resets
                                                                                                                   // the game.
                                                                                                                   popupGC.instance.showPopup( popupGC.Mode.Aceptar, 
                                                                                                                                               string.Format(newLocalization.getTextByID(10188), _err),
                                                                                                                                               delegate(newCharacter _chr) 
                                                                                                                                               { 
                                                                                                                                                   mainGC.resetGame(true); 
                                                                                                                                               }
                                                                                                                                              );
                                                                                                                }),
                                                    "equipo_id", Stats.currentTeam.id.ToString()
                                                  );
                            }, 
                            new newWSDaemon.WSErrorEvent(delegate(int _err, string _msg) { mainGC.showLoading = false;
                                                                                           // A card fetch failure is handled the same way, and
                                                                                           // the wardrobe request is then never made.
                                                                                           popupGC.instance.showPopup(  popupGC.Mode.Aceptar, 
                                                                                                                        string.Format(newLocalization.getTextByID(10188), _err),
                                                                                                                        delegate(newCharacter _chr) 
                                                                                                                        { 
                                                                                                                            mainGC.resetGame(true); 
                                                                                                                        }
                                                                                                                       );
                                                                                        }),
                            "equipo_id", Stats.currentTeam.id.ToString()
                          );
    }
}
