/*
 * Shows one cloth item chosen by the static m_selected, with its level, type, name, description,
 * up to four stat modifiers, a preview, its prices and its remaining uses. The preview is a 2D
 * tattoo texture, or a 3D model for shoes, wristbands and armbands. Both buy buttons call comprar,
 * which posts a purchase to the shop web service. On success it stores the new balances, refreshes
 * the coin displays, adds the item to the team and hands it to the equip screen at m_slot; on
 * failure it shows an error popup whose button resets the game.
 */
using System;
using System.Collections;
using UnityEngine;

public class renovacionGC : newSprite
{
    public static int m_selected = 2; // cloth que se esta mostrando
    public static int m_slot = -1; // donde se reemplazara al ser comprado (-1 es nuevo)

    private static renovacionGC m_this;
    private newSprite mc_pila;

    public void onFrame0()
    {
        m_this = this;
        // The uses indicator stays hidden until the item turns out to have limited uses.
        mc_pila = getChildByName("mcPila") as newSprite;
        if (mc_pila != null)
            mc_pila.visible = false;

        // events
        getChildByName("mcVelo").onRollOver = delegate(newCharacter _this)
        {
        };

        getChildByName("botCerrar").onRelease = delegate(newCharacter _this)
        {
            // Closing only unloads this window; no purchase is made.
            unloadMovie();
        };

        // The tattoo holder starts hidden and is shown only for type 0 items.
        getChildByName("mcTatooContainer").visible = false;
        onHide = delegate(newCharacter _this) { };

        // visor de objetos
        clothDescriptor? obj = clothDescriptor.getByID(m_selected);

        if (obj.HasValue)
        {
            int tipo;
            clothDescriptor cloth = obj.Value;

            getChildByName("mcNivel").userValue = cloth.level;
            // Type name text ids start at 11103, so type 2 reads text 11105.
            getChildByName("txtTipo").text = newLocalization.getTextByID(11103 + cloth.type);
            // Name and description come from text tables 11 and 12, keyed by cloth id; the name is
            // upper-cased.
            getChildByName("txtNombre").text = newLocalization.getTextByID(11, cloth.id).ToUpper();
            getChildByName("txtDescripcion").text = newLocalization.getTextByID(12, cloth.id);
            newCharacter obPadre;

            // Each of the four modifier rows is hidden when its property is 0. Otherwise it shows
            // the value and property name as formatted by tooltipObjetoGC.
            for (int j = 0; j < 4; ++j)
            {
                obPadre = getChildByName("mcIndicadorHabilidad" + j);

                clothDescriptor.Modifier mod = cloth.modifiers[j];
                if (mod.property != 0)
                {
                    obPadre.visible = true;
                    obPadre.getChildByName("txtIndicador").text = tooltipObjetoGC.getValor(mod.modifier, mod.value);
                    obPadre.getChildByName("txtHabilidad").text = tooltipObjetoGC.getPropiedad(mod.property);
                    // Green shows for values of 0 or more and red for 0 or less, so a value of 0
                    // shows both.
                    obPadre.getChildByName("mcIndicadorVerde").visible = mod.value >= 0;
                    obPadre.getChildByName("mcIndicadorRojo").visible =  mod.value <= 0;
                }
                else
                    obPadre.visible = false;
            }

            obPadre = getChildByName("mcTatooContainer");

            // tipo is the index into comprar's conversion table; for example type 1 gives tipo 4.
            tipo = cloth.type + 3;
            switch (cloth.type)
            {
                case 0:
                    getChildByName("mcImagenObjeto").visible = false;
                    // Tattoo textures are named Ftattoo followed by the texture number.
                    obPadre.texture = StreamingDaemon.getPackFile("Tattoes").Load("Ftattoo" + cloth.texture, typeof(Texture2D)) as Texture2D;
                    obPadre.visible = true;
                    break;
                case 1: // calzado
                    obPadre.visible = false;
                    // Shoes are a new instance of the shop model. Each of its materials gets the
                    // texture named from the model and texture numbers, with the same grey tint
                    // used for the other models.
                    GameObject item = GameObject.Instantiate(StreamingDaemon.getPackFile("ModelsShop").Load("II_Shoes" + cloth.model, typeof(GameObject))) as GameObject;
                    foreach (Material mat in item.renderer.materials)
                    {
                        mat.mainTexture = StreamingDaemon.getPackFile("Shoes").Load("Shoes" + cloth.model + "_" + cloth.texture, typeof(Texture2D)) as Texture2D;
                        mat.color = new Color(0.31f, 0.31f, 0.31f);
                    }

                    newObject3DGC model = getChildByName("mcImagenObjeto") as newObject3DGC;
                    // The instance becomes the viewer's 3D object; scale, height and rotation are
                    // fixed values for each item type.
                    model.gameObject3d = item;
                    model.transform.localScale = new Vector3(500, 500, 500.1f);
                    Vector3 trs = model.transform.localPosition;
                    trs.y = -400;
                    model.transform.localPosition = trs;
                    model.transform.localRotation = Quaternion.Euler(281, 171, 18);
                    break;
                case 2: // pulsera
                    obPadre.visible = false;
                    // Wristbands and armbands set the texture and tint only on the renderer's main
                    // material.
                    item = GameObject.Instantiate(StreamingDaemon.getPackFile("ModelsShop").Load("II_Wristband", typeof(GameObject))) as GameObject;
                    item.renderer.material.mainTexture = StreamingDaemon.getPackFile("Wristbands").Load("wristband" + cloth.model + "_" + cloth.texture, typeof(Texture2D)) as Texture2D;
                    item.renderer.material.color = new Color(0.31f, 0.31f, 0.31f);

                    model = getChildByName("mcImagenObjeto") as newObject3DGC;
                    model.gameObject3d = item;
                    model.transform.localScale = new Vector3(1200, 1200, 1200.01f);
                    trs = model.transform.localPosition;
                    trs.y = -310;
                    model.transform.localPosition = trs;
                    model.transform.localRotation = Quaternion.Euler(293, 241.5f, 296.5f);
                    break;
                case 3: // brazalete
                    obPadre.visible = false;
                    item = GameObject.Instantiate(StreamingDaemon.getPackFile("ModelsShop").Load("II_Armband", typeof(GameObject))) as GameObject;
                    item.renderer.material.mainTexture = StreamingDaemon.getPackFile("Armbands").Load("armband" + cloth.model + "_" + cloth.texture, typeof(Texture2D)) as Texture2D;
                    item.renderer.material.color = new Color(0.31f, 0.31f, 0.31f);

                    model = getChildByName("mcImagenObjeto") as newObject3DGC;
                    model.gameObject3d = item;
                    model.transform.localScale = new Vector3(900, 900, 900.1f);
                    trs = model.transform.localPosition;
                    trs.y = -310;
                    model.transform.localPosition = trs;
                    model.transform.localRotation = Quaternion.Euler(296, 46, 123.5f);
                    break;
            }

            obPadre = getChildByName("mcBitoons");
            obPadre.getChildByName("txtCantidad").text = Utils.currency(cloth.bitoons, Coins.Bitoons);

            // A Bitoons purchase needs a nonzero price, enough Bitoons and a team level at least
            // the item's level. Unlike the player tab, there is no ownership or team-size check.
            if (cloth.bitoons != 0 && cloth.bitoons <= Stats.currentTeam.bitoons && cloth.level <= Stats.currentTeam.level)
                obPadre.getChildByName("botComprar").enable = true;
            else
                obPadre.getChildByName("botComprar").enable = false;

            obPadre.getChildByName("botComprar").onRelease = delegate(newCharacter _chr)
            {
                // A first argument of 0 pays in Bitoons; the Duddies button passes 1.
                comprar(0, tipo, m_selected);
            };

            obPadre = getChildByName("mcDuddies");
            obPadre.getChildByName("txtCantidad").text = Utils.currency(cloth.duddies, Coins.Duddies);

            if (cloth.duddies != 0 && cloth.duddies <= Stats.currentTeam.duddies && cloth.level <= Stats.currentTeam.level)
                obPadre.getChildByName("botComprar").enable = true;
            else
                obPadre.getChildByName("botComprar").enable = false;

            obPadre.getChildByName("botComprar").onRelease = delegate(newCharacter _chr)
            {
                comprar(1, tipo, m_selected);
            };

            // usosDias of -1 hides the indicator; any other value shows it on frame 0 with the
            // number.
            if (obj.Value.usosDias != -1)
            {
                mc_pila.visible = true;
                mc_pila.gotoAndStop(0);
                mc_pila.getChildByName("txtDuracion").text = obj.Value.usosDias.ToString();
            }
            else
                mc_pila.visible = false;
        }
    }

    /// <summary>
    /// Posts a one-unit purchase for the team: _coin is sent as the currency field, _type is mapped
    /// through the conversion table, and _id is the cloth id. The loading indicator stays up until
    /// one of the two callbacks runs.
    /// </summary>
    private void comprar(int _coin, int _type, int _id)
    {
        WWWForm wf = new WWWForm();

        wf.AddField("equipo_id", Stats.teamID.ToString());
        wf.AddField("unidades", 1);
        wf.AddField("moneda", _coin);
        // Indexed by tipo, which is type + 3, so cloth types 0 to 3 use entries 3 to 6, and each
        // of those is 2.
        int[] conversiones = new int[] { 1, 2, 5, 2, 2, 2, 2, 9, 10 };
        wf.AddField("objeto_tipo", conversiones[_type]);
        wf.AddField("objeto_id", _id);

        mainGC.showLoading = true;

        newWSDaemon.callWS("/tiendaWS/comprar.jsp", delegate(string _resp)
        {
            // The response text is split on ';' into named fields.
            Hashtable response = newWSDaemon.split(_resp, ';');

            // credito is parsed as an invariant-culture float and then truncated, so "120.5"
            // becomes 120. The copy in the login info is updated to match.
            Stats.currentTeam.bitoons = (int)float.Parse(response["credito"] as string, System.Globalization.CultureInfo.InvariantCulture);
            // puntos must be a plain integer, or int.Parse throws.
            Stats.currentTeam.duddies = int.Parse(response["puntos"] as string);
            Stats.loginInfo["bitoones"] = Stats.currentTeam.bitoons.ToString();

            if (cabeceraGC.instance != null)
                cabeceraGC.instance.updateCoins();

            if (tiendaGC.instance != null)
                tiendaGC.instance.updateCoins();

            mainGC.showLoading = false;

            // This window closes before the team and the equip screen are updated.
            unloadMovie();

            // actualizacion de equipacion con el objeto comprado
            teamDescriptor.itemDescriptor desc = new teamDescriptor.itemDescriptor();
            // A new item record holding one unit of the bought cloth.
            desc.id = _id;
            desc.count = 1;

            // When the response has an id field, its first value becomes the item's unique id and
            // caduca gives its end date; otherwise uid keeps its default.
            if (response.ContainsKey("id"))
            {
                desc.uid = int.Parse((response["id"] as string[])[0]);
                desc.setEndDate(Stats.parseDate(response["caduca"] as string));
            }
            Stats.currentTeam.addCloth(desc);

            if (equiparGC.instance != null)
            {
                // If the equip screen is open, it places the item at m_slot and redraws.
                equiparGC.instance.refill(desc, m_slot);
                equiparGC.instance.updateItemsVisual();
            }
        }, 
        delegate(int _err, string _msg)
        {
            // On failure the loading indicator is cleared and the window closes. A popup then
            // shows the error code in a localized message, and accepting it resets the game.
            mainGC.showLoading = false;
            unloadMovie();
            popupGC.instance.showPopup(popupGC.Mode.Aceptar, string.Format(newLocalization.getTextByID(10188), _err), delegate(newCharacter _chr)
            {
                mainGC.resetGame(true);
            }, null);
        }, wf);
    }
}
