/*
 * Shows the controller-configuration panel when GuiManager enters configure mode and hides it on
 * exit or back. The panel starts hidden, and its visibility and raycast blocking always switch
 * together.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PauseMenuConfigureControllerPanelController : MonoBehaviour 
{
	private CanvasGroup _canvasGroup;
	
	private void Awake()
	{
		//reference
		_canvasGroup = GetComponent<CanvasGroup>();
		
		//start setting
		SetCanvasGroupActive(false);
    }

    private void OnEnable()
    {
        GuiManager.OnEnterConfigureButtons += PanelBringInForward;
        GuiManager.OnExitConfigureButtons += PanelDismissBack;
        GuiManager.OnPressedBackButton += PanelDismissBack;
    }

    private void OnDisable()
    {
        GuiManager.OnEnterConfigureButtons -= PanelBringInForward;
        GuiManager.OnExitConfigureButtons -= PanelDismissBack;
        GuiManager.OnPressedBackButton -= PanelDismissBack;
    }

	//canvas
	private void SetCanvasGroupActive(bool isActive)
	{
        float alpha = isActive ? 1 : 0;
        _canvasGroup.alpha = alpha;
        _canvasGroup.blocksRaycasts = isActive;
	}

    //panel
    private void PanelBringInForward()
    {
        if (UnitySingleton<JoystickConnectionStatus>.Instance.joystickConnected)
        {
            // With a joystick connected, clears the EventSystem's selection, so no previously
            // selected button keeps focus while this panel shows.
            EventSystem.current.SetSelectedGameObject(null);
        }

        SetCanvasGroupActive(true);
    }

    private void PanelDismissBack()
    {
        SetCanvasGroupActive(false);
    }
}
