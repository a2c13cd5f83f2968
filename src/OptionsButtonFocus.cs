/// <summary>
/// Calls the inherited FocusButton on each OnCallOpening event while enabled.
/// </summary>
public class OptionsButtonFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallOpening += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallOpening -= FocusButton;
    }
}
