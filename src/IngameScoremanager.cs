/*
 * Runs the end-of-level score reveal for normal levels by raising static events in a timed order
 * for the panel controllers. At level end it plays a sound, then either shows the card information
 * panel first or goes straight to the score sequence. The card panel's dismiss event leads back to
 * CallScore, so both routes end in the same sequence. That sequence dims the screen and opens the
 * score panel. It then reveals found villagers and the chest one by one, shows the coins and menu
 * buttons, and unlocks the controller buttons.
 */
using UnityEngine;
using System.Collections;

public class IngameScoremanager : MonoBehaviour 
{
	public static event System.Action OnCallScoreBlackPanel;
	public static event System.Action OnCallMainScorePanel;
	/// <summary>
	/// Carries the villager slot index, 0 to 2.
	/// </summary>
	public static event System.Action<int> OnSetVillagerActive;
    public static event System.Action OnSetChestActive;
    public static event System.Action OnCallCoinsPanel;
	public static event System.Action OnCallMenuButtonPanel;
	public static event System.Action OnCallCardInformationPanel;

	//sfx
	private AudioClip _sfxEndOfLevel;
	private AudioClip _sfxVillagerFound;
    private AudioClip _sfxChestFound;
	private AudioClip _sfxPanelMove;

	private void Awake()
	{
		ParentToSelectedObject.ParentToObjectWithTag(transform, "Managers");

		//load
		_sfxEndOfLevel = Resources.Load("Audio/InGame/sfxEndOfLevel") as AudioClip;
		
		//load
		_sfxVillagerFound = Resources.Load("Audio/InGame/sfxVillager") as AudioClip;
		
        //load
        _sfxChestFound = Resources.Load("Audio/InGame/sfxChest") as AudioClip;

        //load
        _sfxPanelMove = Resources.Load("Audio/InGame/sfxPanelMove") as AudioClip;
	}
	
	private void OnEnable()
	{
		GameManager.OnEndOfLevel += EndOfLevel;
        // This is how the card information route reaches the score sequence after that panel is
        // dismissed.
        IngameCardInformationPanelController.OnCardInformationPanelDismiss += CallScore;
	}
	
	private void OnDisable()
	{
		GameManager.OnEndOfLevel -= EndOfLevel;
        IngameCardInformationPanelController.OnCardInformationPanelDismiss -= CallScore;
    }
	
	/// <summary>
	/// Timing example: with two villagers and the chest found, the buttons appear 1 + 2 × 0.75 +
	/// 0.75 + 0.75 + 0.5 = 4.5 seconds after the black panel.
	/// </summary>
	private IEnumerator ScoreSequence()
	{
		if (OnCallScoreBlackPanel != null)
        {
            OnCallScoreBlackPanel();
        }

        yield return new WaitForSeconds(1);

        //trigger panel
        if (OnCallMainScorePanel != null)
		{
			OnCallMainScorePanel();
		}

		//villagers
		for(int i = 0; i < 3; i++)
		{
            // Only found villagers cost a wait, so the found ones are paced 0.75 seconds apart.
            if (UnitySingleton<GameManager>.Instance.villagers[i].foundVillager)
            {
                yield return new WaitForSeconds(0.75f);
			
			    //trigger item
			    if (OnSetVillagerActive != null)
			    {
				    OnSetVillagerActive(i);
			    }
			
			    //sfx
			    if (_sfxVillagerFound != null)
			    {
				    UnitySingleton<AudioManager>.Instance.PlayOneShot(_sfxVillagerFound);
			    }
            }
		}
		
		//chest
		if (UnitySingleton<GameManager>.Instance.foundChest)
		{
            yield return new WaitForSeconds(0.75f);

            //trigger item
            if (OnSetChestActive != null)
			{
                OnSetChestActive();
			}
		
			//sfx
			if (_sfxChestFound != null)
			{
				UnitySingleton<AudioManager>.Instance.PlayOneShot(_sfxChestFound);
			}
		}

		yield return new WaitForSeconds(0.75f);
        //coinspanel
        if (OnCallCoinsPanel != null)
        {
            OnCallCoinsPanel();
        }

        yield return new WaitForSeconds(0.5f);
		//buttonpanel fade in //action
		if (OnCallMenuButtonPanel != null)
		{
			OnCallMenuButtonPanel();
		}

		//sfx
		if (_sfxPanelMove != null)
		{
			UnitySingleton<AudioManager>.Instance.PlayOneShot(_sfxPanelMove);
		}

		UnitySingleton<GuiManager>.Instance.canUseControllerButtons = true;
	}

	private IEnumerator CallCardInformationPanel()
	{
        //save cardInformationHasBeen triggered
        SaveData.SetBool("ShowedInGameCardInformation", true);

        // The flag is already saved before this wait, so the panel is not offered again on a later
        // level end.
        yield return new WaitForSeconds(1f);

        if (OnCallCardInformationPanel != null)
        {
            OnCallCardInformationPanel();
        }
    }

	private void EndOfLevel()
	{
		//sfx
		if (_sfxEndOfLevel != null)
		{
			UnitySingleton<AudioManager>.Instance.PlayOneShot(_sfxEndOfLevel);
		}

        //if was not triggered & you have more than 1500 and dont have a card yet
        if (!SaveData.GetBool("ShowedInGameCardInformation", false)
            && SaveData.GetInt("SavedGoldCount", 0) > 1500
            && SaveData.GetInt("CurrentCardCount") == 0
            )
        {
            // Taken only when all three hold: the flag is unset, the saved gold is more than 1500
            // and there are zero cards. E.g. exactly 1500 gold goes straight to the score instead.
            StartCoroutine(CallCardInformationPanel());
        }
        //otherwise show score
        else
        {
            // Otherwise the score sequence starts right away, in the same frame as the
            // end-of-level sound.
            CallScore();
        }
	}

    private void CallScore()
    {
        StartCoroutine(ScoreSequence());
    }
}
