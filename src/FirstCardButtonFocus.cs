/// <summary>
/// Calls the inherited FocusButton on each OnCallCardSelection event, subscribed only while
/// enabled.
/// </summary>
public class FirstCardButtonFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallCardSelection += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallCardSelection -= FocusButton;
    }
}
