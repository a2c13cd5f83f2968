using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the RectTransform on this object to an anchored position in scaled time. A new move stops
/// the one still running.
/// </summary>
public class MoveRectTransform : MonoBehaviour
{
    private RectTransform _rectTransform;
    private Coroutine _moveCoroutine;

    private RectTransform rectTransform { get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); } }

    /// <summary>
    /// Goes from the current anchoredPosition to targetPosition over duration seconds.
    /// </summary>
    public void MoveTo(CustomEasing.EaseType easeType, float duration, Vector2 targetPosition)
    {
        if (_moveCoroutine != null)
        {
            StopCoroutine(_moveCoroutine);
        }

        _moveCoroutine = StartCoroutine(Move(easeType, duration, targetPosition));
    }

    private IEnumerator Move(CustomEasing.EaseType easeType, float duration, Vector2 targetPosition)
    {
        Vector2 startPosition = rectTransform.anchoredPosition;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            float easedProgress = CustomEasing.Ease(easeType, elapsedTime / duration);
            rectTransform.anchoredPosition = startPosition + (targetPosition - startPosition) * easedProgress;

            yield return null;
            elapsedTime += Time.deltaTime;
        }

        rectTransform.anchoredPosition = targetPosition;
        _moveCoroutine = null;
    }
}
