// ReSharper disable CheckNamespace

public class miPlantillaGC : newSprite
{
    public miPlantillaGC()
    {
    }

    public void onFrame0()
    {
        // Starts hidden; nothing in this class makes it visible again.
        visible = false;
    }
}
