/*
 * Calls EnterConfigureButtons on the GuiManager singleton when the attached Button is clicked,
 * which starts the layout editing the button controllers respond to; the listener exists only
 * while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuConfigureButtonsController : MonoBehaviour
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
        button.onClick.AddListener(ConfigureButtonClicked);
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener(ConfigureButtonClicked);
    }

    private void ConfigureButtonClicked()
    {
        UnitySingleton<GuiManager>.Instance.EnterConfigureButtons();
    }

}
