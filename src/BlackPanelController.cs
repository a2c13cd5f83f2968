/*
 * Drives a full-screen dimming panel from events raised elsewhere. Pause shows or hides it at
 * once, the score managers fade it in, and the configure-buttons flow moves it back and forth in
 * its parent's child order. The panel starts invisible and click-through, and every route that
 * shows it also turns raycast blocking on. Start records the sibling index that PanelToBack and
 * PanelToFront work from, so both Awake and Start must run before those events arrive.
 */
using UnityEngine;

public class BlackPanelController : MonoBehaviour 
{
	private FadeCanvasGroup _fadeCanvasGroup;
    private CanvasGroup _canvasGroup;
	private RectTransform _rectTransform;
	/// <summary>
	/// Read once in Start: PanelToFront returns to this exact position, and PanelToBack offsets
	/// from it.
	/// </summary>
	private int _defaultSiblingIndex;
	
	private void Awake()
	{
		//reference
		_fadeCanvasGroup = GetComponent<FadeCanvasGroup>();
		_canvasGroup = GetComponent<CanvasGroup>();
		_rectTransform = GetComponent<RectTransform>();

        //pre
		_fadeCanvasGroup.SetAlpha(0);
		_canvasGroup.blocksRaycasts = false;
	}
	
	private void Start()
	{
		_defaultSiblingIndex = _rectTransform.GetSiblingIndex();
	}

    private void OnEnable()
	{
		IngameScoremanager.OnCallScoreBlackPanel += FadeInPanel;
        ChallangeScoremanager.OnCallScoreBlackPanel += FadeInPanel;
		GameManager.OnPauseTheGame += ActivatePanel;
		GameManager.OnEndOfLevel += PanelToFront;
        GuiManager.OnEnterConfigureButtons += PanelToBack;
        GuiManager.OnExitConfigureButtons += PanelToFront;
        GuiManager.OnPressedBackButton += PanelToFront;
    }

    private void OnDisable()
	{
        IngameScoremanager.OnCallScoreBlackPanel -= FadeInPanel;
        ChallangeScoremanager.OnCallScoreBlackPanel -= FadeInPanel;
        GameManager.OnPauseTheGame -= ActivatePanel;
		GameManager.OnEndOfLevel -= PanelToFront;
        GuiManager.OnEnterConfigureButtons -= PanelToBack;
        GuiManager.OnExitConfigureButtons -= PanelToFront;
        GuiManager.OnPressedBackButton -= PanelToFront;
    }
	
	//paused
	private void ActivatePanel(bool paused)
	{
        float alpha = paused ? 1 : 0;
		_fadeCanvasGroup.SetAlpha(alpha);
        _canvasGroup.blocksRaycasts = paused;
    }

	private void FadeInPanel()
	{
		_fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 0.5f);
        _canvasGroup.blocksRaycasts = true;
	}

    private void PanelToBack()
    {
        _canvasGroup.blocksRaycasts = false;
        // A lower sibling index draws earlier in Unity UI, so moving two places back puts the two
        // siblings just before it on top of it; e.g. a default index of 5 becomes 3.
        _rectTransform.SetSiblingIndex(_defaultSiblingIndex - 2);
    }

    private void PanelToFront()
    {
        _canvasGroup.blocksRaycasts = true;
        _rectTransform.SetSiblingIndex(_defaultSiblingIndex);
    }
}
