/// <summary>
/// Calls the inherited FocusButton on each OnCallResetPanel event, subscribed only while enabled.
/// </summary>
public class ResetGameYesButtonFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallResetPanel += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallResetPanel -= FocusButton;
    }
}
