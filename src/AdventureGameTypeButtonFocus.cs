/// <summary>
/// Calls the inherited FocusButton on each OnCallGameTypeSelection event, subscribed only while
/// enabled.
/// </summary>
public class AdventureGameTypeButtonFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallGameTypeSelection += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallGameTypeSelection -= FocusButton;
    }
}
