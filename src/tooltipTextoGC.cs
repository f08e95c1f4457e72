/*
 * Text tooltip that only starts hidden; nothing here sets its text.
 */
using UnityEngine;

public class tooltipTextoGC : newSprite
{
    public void onFrame0()
    {
        visible = false;
    }
}
