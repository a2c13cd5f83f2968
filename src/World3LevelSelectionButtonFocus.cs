/// <summary>
/// Calls the inherited FocusButton on each OnCallWorld3Levels event, subscribed only while enabled.
/// </summary>
public class World3LevelSelectionButtonFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallWorld3Levels += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallWorld3Levels -= FocusButton;
    }
}
