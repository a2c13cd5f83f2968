/*
 * Maps the left arrow onto InputManager's leftButtonDown and controlButtonPressed, setting both on
 * press and clearing them on release. There is no OnDisablePress override, so they stay set until
 * release. Configuration mode leaves both untouched.
 */
using UnityEngine;

public class LeftDirectionButtonController : ButtonBase {

    public override void OnPressButton()
    {
        base.OnPressButton();
        if(!isConfigureModeActive)
        {
            UnitySingleton<InputManager>.Instance.leftButtonDown = true;
            UnitySingleton<InputManager>.Instance.controlButtonPressed = true;
        }

    }

    public override void OnReleaseButton()
    {
        base.OnReleaseButton();
        if (!isConfigureModeActive)
        {
            UnitySingleton<InputManager>.Instance.leftButtonDown = false;
            UnitySingleton<InputManager>.Instance.controlButtonPressed = false;
        }
    }

}
