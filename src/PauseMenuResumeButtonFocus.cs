/*
 * Calls the inherited FocusButton when the game pauses, when configure mode is left and when back
 * is pressed. These are the same moments at which the pause menu panel becomes visible again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PauseMenuResumeButtonFocus : UIButtonFocus {

    private void OnEnable()
    {
        GameManager.OnPauseTheGame += GamePaused;
        GuiManager.OnExitConfigureButtons += FocusButton;
        GuiManager.OnPressedBackButton += FocusButton;
    }

    private void OnDisable()
    {
        GameManager.OnPauseTheGame -= GamePaused;
        GuiManager.OnExitConfigureButtons -= FocusButton;
        GuiManager.OnPressedBackButton -= FocusButton;
    }

    private void GamePaused(bool paused)
    {
        // Unpausing passes false and leaves focus alone.
        if (paused)
        {
            FocusButton();
        }
    }
}
