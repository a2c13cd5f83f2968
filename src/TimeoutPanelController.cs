/*
 * Keeps a panel invisible from Awake and fades it in over 0.5 seconds when TimeLevelManager
 * reports a time-out; the challenge score manager dims the screen on the same event.
 */
using UnityEngine;

public class TimeoutPanelController : MonoBehaviour 
{
	private FadeCanvasGroup _fadeCanvasGroup;

	private void Awake()
	{
		_fadeCanvasGroup = GetComponent<FadeCanvasGroup>();
		_fadeCanvasGroup.SetAlpha(0);
    }
	
	private void OnEnable()
    {
        TimeLevelManager.OnTimeOut += TimeOut;
    }
	
	private void OnDisable()
    {
        TimeLevelManager.OnTimeOut -= TimeOut;
    }
	
	private void TimeOut()
    {
        _fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 0.5f);
    }
}
