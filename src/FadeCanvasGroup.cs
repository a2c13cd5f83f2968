using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the CanvasGroup on this object in scaled time. A new fade or SetAlpha stops the fade
/// still running, so the latest call decides the alpha.
/// </summary>
public class FadeCanvasGroup : MonoBehaviour
{
    private CanvasGroup _canvasGroup;
    private Coroutine _fadeCoroutine;

    /// <summary>
    /// Found on first use, as other components call SetAlpha from their own Awake, which may run
    /// before this one's.
    /// </summary>
    private CanvasGroup canvasGroup { get { return _canvasGroup ?? (_canvasGroup = GetComponent<CanvasGroup>()); } }

    public void SetAlpha(float alpha)
    {
        StopFade();
        canvasGroup.alpha = alpha;
    }

    /// <summary>
    /// Goes from the current alpha to 1 over duration seconds.
    /// </summary>
    public void FadeIn(CustomEasing.EaseType easeType, float duration)
    {
        StartFade(easeType, duration, 0f, 1f);
    }

    /// <summary>
    /// Goes from the current alpha to 0 over duration seconds, after delay seconds.
    /// </summary>
    public void FadeOut(CustomEasing.EaseType easeType, float duration, float delay = 0f)
    {
        StartFade(easeType, duration, delay, 0f);
    }

    private void StartFade(CustomEasing.EaseType easeType, float duration, float delay, float targetAlpha)
    {
        StopFade();
        _fadeCoroutine = StartCoroutine(Fade(easeType, duration, delay, targetAlpha));
    }

    private void StopFade()
    {
        if (_fadeCoroutine != null)
        {
            StopCoroutine(_fadeCoroutine);
            _fadeCoroutine = null;
        }
    }

    private IEnumerator Fade(CustomEasing.EaseType easeType, float duration, float delay, float targetAlpha)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        // Read after the delay, so the fade starts from whatever alpha the panel has by then.
        float startAlpha = canvasGroup.alpha;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            float easedProgress = CustomEasing.Ease(easeType, elapsedTime / duration);
            canvasGroup.alpha = startAlpha + (targetAlpha - startAlpha) * easedProgress;

            yield return null;
            elapsedTime += Time.deltaTime;
        }

        // Ends exactly on the target, which callers waiting for alpha 1 rely on.
        canvasGroup.alpha = targetAlpha;
        _fadeCoroutine = null;
    }
}
