/*
 * Blits every rendered frame through the inherited material, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FXAA3ImageEffect : ImageEffectBase
{
    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }
}
