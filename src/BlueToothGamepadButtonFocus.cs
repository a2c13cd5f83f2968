using UnityEngine.EventSystems;

/// <summary>
/// On the configure screen, clears selection when a gamepad is connected, leaving the event system
/// to decide focus.
/// </summary>
public class BlueToothGamepadButtonFocus : UIButtonFocus
{
    private void OnEnable()
    {
        GuiManagerMainMenu.OnEnterConfigureButtons += ClearFocusIfGamepadConnected;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnEnterConfigureButtons -= ClearFocusIfGamepadConnected;
    }

    private void ClearFocusIfGamepadConnected()
    {
        if (UnitySingleton<JoystickConnectionStatus>.Instance.joystickConnected)
        {
            // don't set gameobject as in case of real gamepad the focus is already decided
            // see why https://docs.unity3d.com/Manual/EventSystem.html
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
