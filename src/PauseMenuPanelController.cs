/*
 * Shows the pause menu while the game is paused and hands the screen over to the configure panel.
 * Entering configure mode hides it, and exiting or pressing back shows it again. Alpha and raycast
 * blocking always change together through SetCanvasGroupActive.
 */
using UnityEngine;

public class PauseMenuPanelController : MonoBehaviour 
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
        GameManager.OnPauseTheGame += ActivatePanel;
        GuiManager.OnEnterConfigureButtons += PanelDismissBack;
        GuiManager.OnExitConfigureButtons += PanelBringInForward;
        GuiManager.OnPressedBackButton += PanelBringInForward;
    }
	
	private void OnDisable()
	{
        GameManager.OnPauseTheGame -= ActivatePanel;
        GuiManager.OnEnterConfigureButtons -= PanelDismissBack;
        GuiManager.OnExitConfigureButtons -= PanelBringInForward;
        GuiManager.OnPressedBackButton -= PanelBringInForward;
    }
	
	//canvas
	private void SetCanvasGroupActive(bool isActive)
	{
        float alpha = isActive ? 1 : 0;
        _canvasGroup.alpha = alpha;
        _canvasGroup.blocksRaycasts = isActive;
	}
	
	//GOT PAUSED
	private void ActivatePanel(bool paused)
	{
		// Unpausing hides the panel as well, since the flag is passed straight through.
		SetCanvasGroupActive(paused);
	}
	
	//panel
	private void PanelBringInForward()
	{
		SetCanvasGroupActive(true);
	}
	
	private void PanelDismissBack()
	{
		SetCanvasGroupActive(false);
	}
}
