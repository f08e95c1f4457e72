/*
 * Item tooltip: setting the user value to an item record fills and shows it, and setting null
 * hides it. It shows up to four modifiers of the matching cloth descriptor, an expiry line for
 * items with a unique id, the name and description, and a uses indicator. The static getPropiedad
 * and getValor turn a modifier's property, and its modifier and value, into display text;
 * renovacionGC uses them too.
 */
using System;
using UnityEngine;

public class tooltipObjetoGC : newSprite
{
    public void onFrame0()
    {
        visible = false;
    }

    protected override void onUserValueChange(object _old, object _new)
    {
        getChildByName("mcObjeto").userValue = _new;

        if (_new != null)
        {
            // A non-null value must be a teamDescriptor.itemDescriptor, or this cast throws.
            teamDescriptor.itemDescriptor itemDesc = (teamDescriptor.itemDescriptor)_new;
            visible = true;

            clothDescriptor? item = clothDescriptor.getByID(itemDesc.id);


            if (item.HasValue)
            {
                for (int i = 0; i < 4; ++i)
                {
                    if (item.Value.modifiers[i].property != 0)
                    {
                        getChildByName("mcContenedorHabilidad" + i).visible = true;
                        getChildByName("mcContenedorHabilidad" + i + ".txtHabilidad").text = getPropiedad(item.Value.modifiers[i].property) ;
                        getChildByName("mcContenedorHabilidad" + i + ".txtNumero").text = getValor(item.Value.modifiers[i].modifier, item.Value.modifiers[i].value);
                    }
                    else
                        getChildByName("mcContenedorHabilidad" + i).visible = false;
                }
            }
            else
            {
                // When the id has no descriptor, all four modifier rows are hidden.
                for (int i = 0; i < 4; ++i)
                    getChildByName("mcContenedorHabilidad" + i).visible = false;
            }

            // Only items with a nonzero uid show the expiry line; items with 0 uses show a blank
            // date pattern instead of the end date.
            if (itemDesc.uid != 0)
            {
                getChildByName("txtCaduca").visible = true;
                if (itemDesc.uses == 0)
                {
                    getChildByName("txtCaduca").text = "--/--/----";
                }
                else
                {
                    getChildByName("txtCaduca").text = Utils.date(itemDesc.end);
                }
            }
            else
                getChildByName("txtCaduca").visible = false;

            getChildByName("txtNombreObjeto").text = newLocalization.getTextByID(11, itemDesc.id).ToUpper();
            getChildByName("txtDescripcion").text = newLocalization.getTextByID(12, itemDesc.id);
            newCharacter mcPila = getChildByName("mcPila");
            // uses of -1 hides the indicator. Otherwise the state frame is 2 for 0 uses, 1 for one
            // use and 0 for more.
            if (itemDesc.uses != -1)
            {
                mcPila.visible = true;
                mcPila.getChildByName("txtDuracion").text = itemDesc.uses.ToString();
                mcPila.getChildByName("mcEstadoPilas").gotoAndStop(itemDesc.uses == 0 ? 2 : itemDesc.uses == 1 ? 1 : 0);
            }
            else
                mcPila.visible = false;
        }
        else
            visible = false;
    }

    /// <summary>
    /// Properties 1 to 15 map to text 10000 + property, so 3 reads text 10003. The listed codes map
    /// to their own texts, and any other value returns "&lt;ERR&gt;".
    /// </summary>
    public static string getPropiedad(int _prop)
    {
        if (_prop > 0 && _prop < 16) // habilidades de entrenamiento
            return newLocalization.getTextByID(10000 + _prop);

        switch (_prop)
        {
            case 50: return newLocalization.getTextByID(10017); // danio recibido
            case 51: return newLocalization.getTextByID(10018); // multiplicador de xp
            case 52: return newLocalization.getTextByID(10019); // dinero conseguido
            case 53: return newLocalization.getTextByID(10020); // danio causado 
            case 54: return newLocalization.getTextByID(10021); // goles marcados
            case 55: return newLocalization.getTextByID(10022); // asistencias
            case 60: return newLocalization.getTextByID(10100); // resistencia
            case 61: return newLocalization.getTextByID(10101); // defensa
            case 62: return newLocalization.getTextByID(10102); // poder
            case 63: return newLocalization.getTextByID(10103); // control
            case 70: return newLocalization.getTextByID(10104); // velocidad
            case 71: return newLocalization.getTextByID(10105); // fuerza
            case 72: return newLocalization.getTextByID(10106); // pase
            case 73: return newLocalization.getTextByID(10107); // tecnica
            case 80: return newLocalization.getTextByID(10108); // cabezazos
            case 81: return newLocalization.getTextByID(10109); // salvaportes
        }

        return "<ERR>";
    }

    /// <summary>
    /// Modifiers 1 and 2 prefix a plus or minus sign, and 3 and 4 also add a percent sign; for
    /// example (3, 10) gives "+10%". Any other modifier gives an empty string.
    /// </summary>
    public static string getValor(int _modif, int _valor)
    {
        switch (_modif)
        {
            case 1: return "+" + _valor;
            case 2: return "-" + _valor;
            case 3: return "+" + _valor + "%";
            case 4: return "-" + _valor + "%";
        }

        return string.Empty;
    }
}
