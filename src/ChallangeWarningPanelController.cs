/*
 * Listens to two GuiManagerMainMenu events while enabled: one writes the target into the text and
 * fades the panel in, the other fades it out, with raycast blocking following the visible state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Warning shown when a locked challenge level is chosen: it shows the villager target the level
/// needs. Back (GuiManagerMainMenu) dismisses it.
/// </summary>
public class ChallangeWarningPanelController : MonoBehaviour
{
    public Text targetValueText;

    private CanvasGroup _canvasGroup;
    private FadeCanvasGroup _fadeCanvasGroup;

    private void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _fadeCanvasGroup = GetComponent<FadeCanvasGroup>();

        // Starts invisible and click-through, so nothing shows until the first ShowPanel.
        _fadeCanvasGroup.SetAlpha(0);
        _canvasGroup.blocksRaycasts = false;
    }

    private void OnEnable()
    {
        GuiManagerMainMenu.OnCallWarningPanel += ShowPanel;
        GuiManagerMainMenu.OnDismissChallengeWarningPanel += DismissPanel;
    }

    /// <summary>
    /// The events are static, so a disabled panel must unsubscribe to stop receiving them.
    /// </summary>
    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallWarningPanel -= ShowPanel;
        GuiManagerMainMenu.OnDismissChallengeWarningPanel -= DismissPanel;
    }

    private void ShowPanel(int targetValue)
    {
        targetValueText.text = targetValue.ToString();

        _canvasGroup.blocksRaycasts = true;
        _fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 0.25f);
    }

    private void DismissPanel()
    {
        // Raycasts are released at once, so the menu behind takes input while the 0.35 s fade
        // still runs.
        _canvasGroup.blocksRaycasts = false;
        _fadeCanvasGroup.FadeOut(CustomEasing.EaseType.Linear, 0.35f);
    }
}
