/*
 * Talent tooltip: a non-null user value is read as a talent id. It sets the type icon, plus an
 * upper-cased title from table 32 and description from table 33; null hides the tooltip.
 */
using System;
using UnityEngine;

public class tooltipTalentoGC : newSprite
{
    public void onFrame0()
    {
        visible = false;
    }

    protected override void onUserValueChange(object _old, object _new)
    {
        if (_new != null)
        {
            talentDescriptor? tal = talentDescriptor.getByID((int)_new);

            if (tal.HasValue)
            {
                // When the id has no descriptor, mcTipo stays on its current frame.
                getChildByName("mcTipo").gotoAndStop(tal.Value.tipo == 1 ? 1 : 0);
            }

            getChildByName("txtTitulo").text = newLocalization.getTextByID(32, (int)_new).ToUpper();
            getChildByName("txtDescripcion").text = newLocalization.getTextByID(33, (int)_new).ToUpper();

            visible = true;
        }
        else
            visible = false;
    }
}
