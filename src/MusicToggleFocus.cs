/// <summary>
/// Calls the inherited FocusButton on each OnCallOptions event while enabled.
/// </summary>
public class MusicToggleFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallOptions += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallOptions -= FocusButton;
    }
}
