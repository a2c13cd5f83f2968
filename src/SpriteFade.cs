using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Coroutines that fade SpriteRenderer alpha in scaled time; the caller runs them with its own
/// StartCoroutine. When a renderer gets a new fade, the older fade leaves it alone, so the latest
/// fade decides the final alpha.
/// </summary>
public static class SpriteFade
{
    /// <summary>
    /// The fade that currently owns each renderer. Keys are weak, so destroyed renderers drop out.
    /// </summary>
    private static readonly ConditionalWeakTable<SpriteRenderer, object> _currentFades = new ConditionalWeakTable<SpriteRenderer, object>();

    public static IEnumerator FadeAlphaTo(
        SpriteRenderer spriteRenderer,
        float alpha,
        float duration,
        bool fadeChildren,
        InterpolationType interpolationType)
    {
        return FadeAlphaTo(new SpriteRenderer[] { spriteRenderer }, alpha, duration, fadeChildren, interpolationType);
    }

    /// <summary>
    /// With fadeChildren, the SpriteRenderers under each given renderer fade as well. Each renderer
    /// goes from its own current alpha to the target alpha over duration seconds.
    /// </summary>
    public static IEnumerator FadeAlphaTo(
        SpriteRenderer[] spriteRenderers,
        float alpha,
        float duration,
        bool fadeChildren,
        InterpolationType interpolationType)
    {
        object fadeToken = new object();
        List<SpriteRenderer> renderers = CollectRenderers(spriteRenderers, fadeChildren);
        float[] startAlphas = new float[renderers.Count];

        for (int i = 0; i < renderers.Count; i++)
        {
            startAlphas[i] = renderers[i].color.a;
            _currentFades.AddOrUpdate(renderers[i], fadeToken);
        }

        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            float progress = Interpolate(interpolationType, elapsedTime / duration);

            for (int i = 0; i < renderers.Count; i++)
            {
                if (OwnsRenderer(renderers[i], fadeToken))
                {
                    SetAlpha(renderers[i], startAlphas[i] + (alpha - startAlphas[i]) * progress);
                }
            }

            yield return null;
            elapsedTime += Time.deltaTime;
        }

        for (int i = 0; i < renderers.Count; i++)
        {
            if (OwnsRenderer(renderers[i], fadeToken))
            {
                SetAlpha(renderers[i], alpha);
                _currentFades.Remove(renderers[i]);
            }
        }
    }

    private static List<SpriteRenderer> CollectRenderers(SpriteRenderer[] spriteRenderers, bool fadeChildren)
    {
        List<SpriteRenderer> renderers = new List<SpriteRenderer>();

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            if (spriteRenderers[i] == null)
            {
                continue;
            }

            // GetComponentsInChildren includes the renderer's own object.
            SpriteRenderer[] found = fadeChildren
                ? spriteRenderers[i].GetComponentsInChildren<SpriteRenderer>()
                : new SpriteRenderer[] { spriteRenderers[i] };

            for (int j = 0; j < found.Length; j++)
            {
                if (!renderers.Contains(found[j]))
                {
                    renderers.Add(found[j]);
                }
            }
        }

        return renderers;
    }

    /// <summary>
    /// False once a newer fade has taken the renderer or the renderer has been destroyed.
    /// </summary>
    private static bool OwnsRenderer(SpriteRenderer spriteRenderer, object fadeToken)
    {
        object owner;
        return spriteRenderer != null
            && _currentFades.TryGetValue(spriteRenderer, out owner)
            && owner == fadeToken;
    }

    private static void SetAlpha(SpriteRenderer spriteRenderer, float alpha)
    {
        Color color = spriteRenderer.color;
        color.a = alpha;
        spriteRenderer.color = color;
    }

    private static float Interpolate(InterpolationType interpolationType, float progress)
    {
        progress = Mathf.Clamp01(progress);

        switch (interpolationType)
        {
            case InterpolationType.Hermite:
                // Smooth start and end: 3t^2 - 2t^3.
                return progress * progress * (3f - 2f * progress);

            default:
                return progress;
        }
    }
}
