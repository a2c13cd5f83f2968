using UnityEngine;

/// <summary>
/// Easing curves for the UI tweens: each maps the linear progress of a tween (0..1) to the eased
/// progress.
/// </summary>
public static class CustomEasing
{
    public enum EaseType
    {
        Linear,
        EaseOutExpo
    }

    /// <summary>
    /// Progress is clamped to 0..1, and both curves give exactly 0 at the start and 1 at the end.
    /// </summary>
    public static float Ease(EaseType easeType, float progress)
    {
        progress = Mathf.Clamp01(progress);

        switch (easeType)
        {
            case EaseType.EaseOutExpo:
                // Fast start that slows toward the end; 2^-10 is not quite 0, so the end is pinned.
                return progress >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * progress);

            default:
                return progress;
        }
    }
}
