/// <summary>
/// Calls FocusButton only when the OnCallSelectedCard id equals the cardID of the CardBigController
/// above this button, subscribed while enabled.
/// </summary>
public class BuyButtonController : UIButtonFocus
{
	private void OnEnable()
    {
        GuiManagerMainMenu.OnCallSelectedCard += Focus;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallSelectedCard -= Focus;
    }

	private void Focus(int callingCardId)
	{
		if (GetComponentInParent<CardBigController>().cardID == callingCardId)
		{
			FocusButton();
		}
	}
}
