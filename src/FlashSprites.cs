using UnityEngine;
using System.Collections;

/// <summary>
/// Coroutine that flashes SpriteRenderers; the caller runs it with its own StartCoroutine.
/// </summary>
public static class FlashSprites
{
    /// <summary>
    /// flashCount times: every renderer goes to the given alpha for interval seconds, then back to
    /// the alpha it had before for interval seconds (scaled time). It ends on the original alphas.
    /// </summary>
    public static IEnumerator FlashAlpha(
        SpriteRenderer[] spriteRenderers,
        int flashCount,
        float interval,
        float alpha)
    {
        float[] originalAlphas = new float[spriteRenderers.Length];

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            originalAlphas[i] = spriteRenderers[i].color.a;
        }

        for (int flash = 0; flash < flashCount; flash++)
        {
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                SetAlpha(spriteRenderers[i], alpha);
            }

            yield return new WaitForSeconds(interval);

            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                SetAlpha(spriteRenderers[i], originalAlphas[i]);
            }

            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// Skips renderers destroyed while the flash runs.
    /// </summary>
    private static void SetAlpha(SpriteRenderer spriteRenderer, float alpha)
    {
        if (spriteRenderer != null)
        {
            Color color = spriteRenderer.color;
            color.a = alpha;
            spriteRenderer.color = color;
        }
    }
}
