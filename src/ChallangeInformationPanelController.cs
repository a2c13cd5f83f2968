/*
 * Shows a first-time information panel on challenge levels and dismisses it when the game starts
 * or DismissPanel is called. The panel appears only while the saved flag is unset. Dismissing sets
 * that flag, so the panel shows once across sessions.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallangeInformationPanelController : MonoBehaviour 
{
    private CanvasGroup _canvasGroup;
    private FadeCanvasGroup _fadeCanvasGroup;

    /// <summary>
    /// True only between the fade-in in Start and the first dismissal; this guards against saving
    /// and fading twice.
    /// </summary>
    private bool _isPanelActive;

    private void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _fadeCanvasGroup = GetComponent<FadeCanvasGroup>();

        _canvasGroup.alpha = 0f;
        _canvasGroup.blocksRaycasts = false;
    }

    private void OnEnable()
    {
        GameManager.OnGameHasStarted += DismissPanel;
    }

    private void OnDisable()
    {
        GameManager.OnGameHasStarted -= DismissPanel;
    }
    
    private void Start()
    {
        //if not played
        if (!SaveData.GetBool("PlayedBeforeAnyChallengeLevel"))
        {
            _isPanelActive = true;
            _canvasGroup.blocksRaycasts = true;
            _fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 0.25f);
        }
    }

    /// <summary>
    /// Reached both from GameManager's start event and from any outside caller; a call while the
    /// panel is inactive does nothing.
    /// </summary>
    public void DismissPanel()
    {
        if (_isPanelActive)
        {
            _isPanelActive = false;

            //save
            SaveData.SetBool("PlayedBeforeAnyChallengeLevel", true);

            //fade
            _fadeCanvasGroup.FadeOut(CustomEasing.EaseType.Linear, 0.35f);
            _canvasGroup.blocksRaycasts = false;
        }
    }
}
