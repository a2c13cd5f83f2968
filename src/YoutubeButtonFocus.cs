/// <summary>
/// Calls the inherited FocusButton on each OnCallCreditsPanel event, subscribed only while enabled.
/// </summary>
public class YoutubeButtonFocus : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallCreditsPanel += FocusButton;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallCreditsPanel -= FocusButton;
    }
}
