using UnityEngine;

/// <summary>
/// One place to read the player's input: the flags set by the on-screen buttons, or the keyboard
/// and gamepad buttons of the same name.
/// </summary>
public class InputManager : UnitySingleton<InputManager>
{
    #region Constants
    const string jumpButtonName = "Jump";
    const string fireButtonName = "Fire";
    const string spellAttackButtonName = "SpellAttack";
    #endregion

    #region Public Variables
    // Set and cleared by the on-screen button controllers.
    public bool jumpButtonDown;
    public bool fireButtonDown;
    public bool spellAttackButton;
    public bool leftButtonDown;
    public bool rightButtonDown;

    /// <summary>
    /// Held while the jump, fire or spell attack button is held.
    /// </summary>
    public bool anyButtonHasPressed;

    /// <summary>
    /// Held while a direction button is held.
    /// </summary>
    public bool controlButtonPressed;
    #endregion

    #region Public Methods
    public bool GetButtonDown(string buttonName)
    {
        return Input.GetButtonDown(buttonName);
    }

    public bool JumpButtonDown()
    {
        return jumpButtonDown || GetButtonDown(jumpButtonName);
    }

    public bool FireButtonDown()
    {
        return fireButtonDown || GetButtonDown(fireButtonName);
    }

    public bool SpellAttackButtonDown()
    {
        return spellAttackButton || GetButtonDown(spellAttackButtonName);
    }
    #endregion
}
