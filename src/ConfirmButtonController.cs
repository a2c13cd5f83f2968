/*
 * Leaves button configuration through the GUI manager of the current scene: GuiManagerMainMenu
 * when the active scene is named MainMenu, and GuiManager in any other scene. The click listener
 * exists only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ConfirmButtonController: MonoBehaviour
{
    private Button _button;
    private Button button { get { return _button ?? (_button = GetComponent<Button>()); } }

    private void OnEnable()
    {
        button.onClick.AddListener (ConfirmButtonClicked);
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener (ConfirmButtonClicked);
    }

    private void ConfirmButtonClicked()
    {
        if(SceneManager.GetActiveScene().name == "MainMenu")
        {
            UnitySingleton<GuiManagerMainMenu>.Instance.ExitConfigureButtons();
        }
        else if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            UnitySingleton<GuiManager>.Instance.ExitConfigureButtons();
        }
    }
}
