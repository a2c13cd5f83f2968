/*
 * Shows the score menu buttons when either score manager calls for them. The panel starts hidden,
 * click-through and shifted down, then fades in while sliding back to its layout position.
 */
using UnityEngine;

public class ScoreMenuButtonsPanelController : MonoBehaviour 
{
	private CanvasGroup _canvasGroup;
	private FadeCanvasGroup _fadeCanvasGroup;
    private MoveRectTransform _moveRectTransform;

    /// <summary>
    /// The layout position, saved in Awake before the offset is applied; it is the target of the
    /// slide.
    /// </summary>
    private Vector2 _defaultPosition;

    private void Awake()
	{
		//reference
		_canvasGroup = GetComponent<CanvasGroup>();
		_fadeCanvasGroup = GetComponent<FadeCanvasGroup>();
        _moveRectTransform = GetComponent<MoveRectTransform>();

        //start setting
        _canvasGroup.alpha = 0;
		_canvasGroup.blocksRaycasts = false;

        RectTransform rectTransform = GetComponent<RectTransform>();
        _defaultPosition = rectTransform.anchoredPosition;
        // Starts 200 units lower; e.g. a layout position of (0, 40) starts at (0, -160) and eases
        // back to (0, 40) over 0.5 seconds.
        rectTransform.anchoredPosition -= new Vector2(0, 200);
    }

    //EVENTHANDLING
    private void OnEnable()
	{
		IngameScoremanager.OnCallMenuButtonPanel += FadeInPanel;
        ChallangeScoremanager.OnCallMenuButtonPanel += FadeInPanel;
    }

    private void OnDisable()
	{
        IngameScoremanager.OnCallMenuButtonPanel -= FadeInPanel;
        ChallangeScoremanager.OnCallMenuButtonPanel -= FadeInPanel;
    }

    //level complete
	private void FadeInPanel()
	{
        // Clicks are accepted from the start of the fade, not from its end.
        _canvasGroup.blocksRaycasts = true;
        _fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 0.5f);
        _moveRectTransform.MoveTo(CustomEasing.EaseType.EaseOutExpo, 0.5f, _defaultPosition);
    }
}
