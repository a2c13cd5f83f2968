/*
 * Shows a card information panel when IngameScoremanager asks for it, and dismisses it by its
 * button or the Escape input. While the panel is shown, a coroutine polls Escape each frame. Both
 * dismissal routes go through DismissPanel, which fades the panel out and raises
 * OnCardInformationPanelDismiss. IngameScoremanager listens to that event to continue to the score
 * sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class IngameCardInformationPanelController : MonoBehaviour
{
    private CanvasGroup _canvasGroup;
    private FadeCanvasGroup _fadeCanvasGroup;
    private Button _button;

    /// <summary>
    /// Once set, it is never cleared, so the dismiss event is raised at most once for this
    /// component's lifetime.
    /// </summary>
    private bool _dismissed;

    public static event System.Action OnCardInformationPanelDismiss;

    private void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _fadeCanvasGroup = GetComponent<FadeCanvasGroup>();
        _button = GetComponent<Button>();

        _canvasGroup.blocksRaycasts = false;
        _fadeCanvasGroup.SetAlpha(0);

    }

    private void OnEnable()
    {
        IngameScoremanager.OnCallCardInformationPanel += FadeInPanel;
        _button.onClick.AddListener(DismissButtonClicked);
    }

    private void OnDisable()
    {
        IngameScoremanager.OnCallCardInformationPanel -= FadeInPanel;
        _button.onClick.RemoveListener(DismissButtonClicked);
    }

    private void DismissPanel()
    {
        if (!_dismissed)
        {
            _dismissed = true;

            // Stops the Escape polling loop, including when the dismissal came from that loop
            // itself.
            StopAllCoroutines();

            //fade; the faded panel lets clicks through, whichever way it was dismissed
            _canvasGroup.blocksRaycasts = false;
            _fadeCanvasGroup.FadeOut(CustomEasing.EaseType.Linear, 0.35f);

            //score
            if (OnCardInformationPanelDismiss != null)
            {
                OnCardInformationPanelDismiss();
            }

        }
    }

    private IEnumerator CheckInput()
    {
        // Checked each frame, so the loop also ends after a button-click dismissal.
        while (!_dismissed)
        {
            if (UnitySingleton<InputManager>.Instance.GetButtonDown("Escape"))
            {
                DismissPanel();
            }

            yield return null;
        }
    }

    private void FadeInPanel()
    {
        _canvasGroup.blocksRaycasts = true;
        _fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 0.25f);
        StartCoroutine(CheckInput());
    }

    private void DismissButtonClicked()
    {
        DismissPanel();
    }
}
