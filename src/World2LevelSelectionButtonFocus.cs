/// <summary>
/// Calls the inherited FocusButton on each OnCallWorld2Levels event, subscribed only while enabled.
/// </summary>
public class World2LevelSelectionButtonFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallWorld2Levels += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallWorld2Levels -= FocusButton;
    }
}
