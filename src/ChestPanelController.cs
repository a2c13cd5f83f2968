/*
 * Shows either a chest icon or a question mark. The saved state decides which in Start, and the
 * score sequence's chest event switches it to the chest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestPanelController : MonoBehaviour 
{
    public Image chestIcon;
    public Image questionmarkIcon;

	private void OnEnable()
	{
		IngameScoremanager.OnSetChestActive += ActivateChest;
	}
	
	private void OnDisable()
	{
		IngameScoremanager.OnSetChestActive -= ActivateChest;
	}
	
	private void Start()
	{
        SetChestState(UnitySingleton<GameManager>.Instance.savedFoundChest);
	}
	
	/// <summary>
	/// The two icons are always in opposite states.
	/// </summary>
	private void SetChestState(bool isUnlocked)
	{
		chestIcon.enabled = isUnlocked;
		questionmarkIcon.enabled = !isUnlocked;
	}
	
	private void ActivateChest()
	{
		SetChestState(true);
	}
}
