/*
 * Maps the fire button onto InputManager: a press sets fireButtonDown and anyButtonHasPressed and
 * a release clears both. The end-of-frame hook clears only fireButtonDown. No flag changes while
 * configuration mode is on.
 */
using UnityEngine;

public class FireButtonController : ButtonBase {

    public override void OnPressButton()
    {
        base.OnPressButton();
        if (!isConfigureModeActive)
        {
            UnitySingleton<InputManager>.Instance.fireButtonDown = true;
            UnitySingleton<InputManager>.Instance.anyButtonHasPressed = true;
        }

    }

    public override void OnReleaseButton()
    {
        base.OnReleaseButton();
        if (!isConfigureModeActive)
        {
            UnitySingleton<InputManager>.Instance.fireButtonDown = false;
            UnitySingleton<InputManager>.Instance.anyButtonHasPressed = false;
        }
    }

    /// <summary>
    /// anyButtonHasPressed stays set until the real release.
    /// </summary>
    public override void OnDisablePress()
    {
        base.OnDisablePress();
        if (!isConfigureModeActive)
        {
            UnitySingleton<InputManager>.Instance.fireButtonDown = false;
        }
    }

}
