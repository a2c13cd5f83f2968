/*
 * Keeps a panel invisible from Awake until IngameScoremanager calls for the coins panel, then
 * fades it in over 0.35 seconds.
 */
using UnityEngine;

public class ConisPanelController : MonoBehaviour 
{
	private FadeCanvasGroup _fadeCanvasGroup;

	private void Awake()
	{
		_fadeCanvasGroup = GetComponent<FadeCanvasGroup>();
		_fadeCanvasGroup.SetAlpha(0);
    }
	
	private void OnEnable()
	{
		IngameScoremanager.OnCallCoinsPanel += FadeInPanel;
	}
	
	private void OnDisable()
    {
        IngameScoremanager.OnCallCoinsPanel -= FadeInPanel;
    }
	
	private void FadeInPanel()
    {
        _fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 0.35f);
    }
}
