/*
 * Base for one on-screen control button: it tints its image by state and gives subclasses press,
 * release and end-of-press hooks. A press sets full alpha and a release sets half alpha. The tint
 * is red while configuration mode is on and white otherwise, and the mode follows the configure,
 * options and back events of both GuiManager and GuiManagerMainMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonBase : MonoBehaviour
{
    public enum ButtonPressType
    {
        Always,
        OneFrame
    }

    const float inactiveAlpha = 0.5f;
    const float activeAlpha = 1f;

    public ButtonPressType buttonPressType;
    public Image visibleButtonImage;

    public bool isConfigureModeActive { get; private set; }

    private Color _tintColor;
    public readonly Color defaultTintColor = Color.white;
    public readonly Color configureTintColor = Color.red;

    WaitForEndOfFrame _waitForEndOfFrame = new WaitForEndOfFrame();

    private void Awake()
    {
        SetVisibleButtonColor(inactiveAlpha);
        isConfigureModeActive = false;
    }

    private void OnEnable()
    {
        GuiManagerMainMenu.OnEnterConfigureButtons += EnterConfigure;
        GuiManagerMainMenu.OnExitConfigureButtons += ExitConfigure;
        GuiManagerMainMenu.OnCallOptions += ExitConfigure;
        GuiManager.OnEnterConfigureButtons += EnterConfigure;
        GuiManager.OnExitConfigureButtons += ExitConfigure;
        GuiManager.OnPressedBackButton += ExitConfigure;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnEnterConfigureButtons -= EnterConfigure;
        GuiManagerMainMenu.OnExitConfigureButtons -= ExitConfigure;
        GuiManagerMainMenu.OnCallOptions -= ExitConfigure;
        GuiManager.OnEnterConfigureButtons -= EnterConfigure;
        GuiManager.OnExitConfigureButtons -= ExitConfigure;
        GuiManager.OnPressedBackButton -= ExitConfigure;
    }

    public virtual void OnPressButton()
    {
        SetVisibleButtonColor(activeAlpha);
        // A OneFrame button outside configuration mode calls OnDisablePress at the end of the
        // frame it was pressed. A subclass can clear its input flag there while the button still
        // looks held until release.
        if (!isConfigureModeActive && buttonPressType == ButtonPressType.OneFrame)
        {
            StartCoroutine(DisablePressCoroutine());
        }
    }

    public virtual void OnReleaseButton()
    {
        SetVisibleButtonColor(inactiveAlpha);
    }
    /// <summary>
    /// Empty hook for subclasses, called only from DisablePressCoroutine.
    /// </summary>
    public virtual void OnDisablePress() { }

    private void SetVisibleButtonColor(float targetAlpha)
    {
        // The tint is read from the mode on every call, so EnterConfigure and ExitConfigure
        // recolour the button when they reset its alpha.
        _tintColor = isConfigureModeActive ? configureTintColor : defaultTintColor;
        _tintColor.a = targetAlpha;
        visibleButtonImage.color = _tintColor;
    }
    private IEnumerator DisablePressCoroutine()
    {
        yield return _waitForEndOfFrame;

        OnDisablePress();
    }

    private void EnterConfigure()
    {
        isConfigureModeActive = true;
        SetVisibleButtonColor(inactiveAlpha);
    }

    private void ExitConfigure()
    {
        isConfigureModeActive = false;
        SetVisibleButtonColor(inactiveAlpha);
    }
}
