/// <summary>
/// Calls the inherited FocusButton on each OnCallChallengeLevels event, subscribed only while
/// enabled.
/// </summary>
public class ChallangeLevelSelectionFirstButtonFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallChallengeLevels += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallChallengeLevels -= FocusButton;
    }
}
