/*
 * Calls LoadNextLevel on the GuiManager singleton when the attached Button is clicked; the Button
 * is fetched on first use and the listener is registered only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextLevelButtonController : MonoBehaviour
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
        button.onClick.AddListener(NextLevelButtonClicked);
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener(NextLevelButtonClicked);
    }

    private void NextLevelButtonClicked()
    {
        UnitySingleton<GuiManager>.Instance.LoadNextLevel();
    }
}
