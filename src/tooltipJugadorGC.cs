/*
 * Player tooltip: passes its user value to the mcJugador child and is visible only while that
 * value is not null.
 */
using UnityEngine;

public class tooltipJugadorGC : newSprite
{
    public void onFrame0()
    {
        visible = false;
    }

    protected override void onUserValueChange(object _old, object _new)
    {
        getChildByName("mcJugador").userValue = _new;

        if (_new != null)
        {
            visible = true;
        }
        else
            visible = false;
    }
}
