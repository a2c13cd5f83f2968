/// <summary>
/// Calls the inherited FocusButton on each OnCallWorld1Levels event, subscribed only while enabled.
/// </summary>
public class World1LevelSelectionButtonFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallWorld1Levels += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallWorld1Levels -= FocusButton;
    }
}
