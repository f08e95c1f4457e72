/*
 * Card tooltip: passes its user value to the mcCarta child and is visible only while that value is
 * not null.
 */
using UnityEngine;

public class tooltipCartaGC : newSprite
{
    public void onFrame0()
    {
        visible = false;
    }

    protected override void onUserValueChange(object _old, object _new)
    {
        getChildByName("mcCarta").userValue = _new;

        if (_new != null)
        {
            visible = true;
        }
        else
            visible = false;
    }
}
