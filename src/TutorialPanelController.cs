/*
 * Starts the panel fully transparent through its FadeCanvasGroup. BringInForward fades it in and
 * DismissBack fades it out, both linearly with a duration of 0.4.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanelController : MonoBehaviour
{
    #region Variables

    private FadeCanvasGroup _fadeCanvasGroup;

    #endregion

    #region Methods

    private void Awake()
    {
        _fadeCanvasGroup = GetComponent<FadeCanvasGroup>();
        _fadeCanvasGroup.SetAlpha(0);
    }

    public void BringInForward()
    {
        _fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 0.4f);
    }

    public void DismissBack()
    {
        _fadeCanvasGroup.FadeOut(CustomEasing.EaseType.Linear, 0.4f);
    }

    #endregion
}
