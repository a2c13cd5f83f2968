/*
 * Shows one input mode choice as a toggle. isOn is true when the current joystick connection
 * matches useGamePad, and the CanvasGroup alpha is 1 when on and 0.5 when off. A pointer click or
 * a submit forces the connection state to this toggle's useGamePad value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BluetoothGamepadOnOffToggleState :
    MonoBehaviour,
    IPointerClickHandler,
    ISubmitHandler
{
    private const float activeAlpha = 1f;
    private const float inactiveAlpha = 0.5f;
    public bool useGamePad = false;
    
    private Toggle _toggle;
    private CanvasGroup _canvasGroup;

    private void Awake ()
    {
        _toggle = GetComponent<Toggle>();
        _canvasGroup = GetComponent<CanvasGroup>();

        // Keeps the alpha in step with every later isOn change, including the one Start makes.
        _toggle.onValueChanged.AddListener (delegate
        {
            ToggleValueChanged(_toggle);
        });
    }

    private void Start()
    {
        bool gamepadConnected = UnitySingleton<JoystickConnectionStatus>.Instance.joystickConnected;

        // Example: gamepad connected and useGamePad false give isOn false, so the alpha is 0.5.
        _toggle.isOn = ((useGamePad && gamepadConnected) || (!useGamePad && !gamepadConnected));
        SetButtonAlpha(_toggle);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        UnitySingleton<JoystickConnectionStatus>.Instance.ForceToConnect(useGamePad);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        UnitySingleton<JoystickConnectionStatus>.Instance.ForceToConnect(useGamePad);
    }

    public void ToggleValueChanged (Toggle toggle)
    {
        SetButtonAlpha(toggle);
    }

    private void SetButtonAlpha(Toggle toggle)
    {
        _canvasGroup.alpha = toggle.isOn ? activeAlpha : inactiveAlpha;
    }
}
