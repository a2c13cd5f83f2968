/*
 * Calls PauseGame on the GuiManager singleton on click; the Button is fetched lazily, its listener
 * is added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButtonController : MonoBehaviour
{
    private Button _button;
    private Button button
    {
        get
        {
            if (_button == null)
            {
                _button = GetComponent<Button>();
            }
            return _button;
        }
    }

    private void OnEnable()
    {
        button.onClick.AddListener(PauseButtonClicked);
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener(PauseButtonClicked);
    }

    private void PauseButtonClicked()
    {
        UnitySingleton<GuiManager>.Instance.PauseGame();
    }
}
