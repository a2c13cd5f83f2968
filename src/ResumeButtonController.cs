/*
 * Asks GuiManager to resume the game when its Button is clicked; the listener is added on enable
 * and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResumeButtonController : MonoBehaviour
{
    private Button _button;

    /// <summary>
    /// Fetched on first use and cached, so OnEnable works without an Awake.
    /// </summary>
    private Button button
    {
        get
        {
            if (_button == null)
                _button = GetComponent<Button>();
            return _button;
        }
    }

    private void OnEnable()
    {
        button.onClick.AddListener(ResumeButtonClicked);
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener(ResumeButtonClicked);
    }
    
    private void ResumeButtonClicked()
    {
        UnitySingleton<GuiManager>.Instance.ResumeGame();
    }
}
