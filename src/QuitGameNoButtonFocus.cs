/// <summary>
/// Calls the inherited FocusButton on each OnCallQuitPanel event, subscribed only while enabled.
/// </summary>
public class QuitGameNoButtonFocus : UIButtonFocus
{
    private void OnEnable()
    {
        GuiManagerMainMenu.OnCallQuitPanel += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallQuitPanel -= FocusButton;
    }
}
