/// <summary>
/// Calls the inherited FocusButton on each OnCallWorldSelection event, subscribed only while
/// enabled.
/// </summary>
public class World1ButtonFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallWorldSelection += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallWorldSelection -= FocusButton;
    }
}
