/*
 * Drives main-menu navigation as a state machine held in menuState. Each panel method checks that
 * the current state is one it may be reached from, sets the new state, raises a static event so
 * panel objects can react, and usually plays the button sound. OnPressBackButton maps each state
 * to its parent panel; Update feeds it Escape presses and opens game type selection on X from the
 * opening screen. Actions that leave the menu, such as links, achievements, reset and quit, are
 * passed to MainMenuManager, whose clips also supply the sounds.
 */
using UnityEngine;
using System;

public class GuiManagerMainMenu : UnitySingleton<GuiManagerMainMenu>
{
	/// <summary>
	/// Nothing in this class sets LevelLoading, CardBuyingWarning or CardInformationWarning; only
	/// assignment through the public menuState setter enters them.
	/// </summary>
	public enum MenuState
	{
		Opening,
		GameTypeSelection,

		WorldSelection,
		World1LevelSelection,
		World2LevelSelection,
		World3LevelSelection,

		ChallengeLevelSelection,
    ChallengeWarning,

		Options,
		ConfigureControls,
		Credits,
		ResetGame,

		CardSelection,
		CardBuying,
		CardBuyingWarning,
		CardInformationWarning,

		LevelLoading,
		QuitGame,
		Quitting,

		Resetting,

		RemoveAd
	};

	/// <summary>
	/// Static events, so panels subscribe without a reference to this instance; each is raised only
	/// after a null check, so having no subscribers is harmless.
	/// </summary>
	public static event Action OnCallOpening;
	public static event Action OnCallQuitPanel;
	public static event Action OnCallGameTypeSelection;
	public static event Action OnCallWorldSelection;

	public static event Action OnCallWorld1Levels;
	public static event Action OnCallWorld2Levels;
	public static event Action OnCallWorld3Levels;

	public static event Action OnCallChallengeLevels;
	public static event Action OnCallOptions;

	public static event Action OnCallCardSelection;
	public static event Action OnDisableCardInformationPanel;
	public static event Action OnCallCardBuyingPanel;
	public static event Action<int> OnCallSelectedCard;

	public static event Action OnEnterConfigureButtons;
	public static event Action OnExitConfigureButtons;
	public static event Action OnResetConfigureButtons;
	public static event Action OnCallAndroidTvJoyPadGraphicPanel;

	public static event Action OnCallCreditsPanel;
	public static event Action OnCallResetPanel;
	public static event Action OnResettingGame;

  public static event Action OnCallRemoveAd;

	public static event Action<bool> OnToggleMusic;
	public static event Action<bool> OnToggleSfx;

	public static event Action OnDismissChallengeWarningPanel;
	public static event Action OnDismissCardWarningPanel;
  public static event Action<int> OnCallWarningPanel;

  /// <summary>
  /// The public setter lets other code move the menu into any state, bypassing the guards of the
  /// panel methods.
  /// </summary>
  public MenuState menuState{ get; set; }

	void Awake ()
	{
		ParentToSelectedObject.ParentToObjectWithTag( transform, "Managers" );
		menuState = MenuState.Opening;
	}

	void Update ()
	{
		if( UnitySingleton<InputManager>.Instance.GetButtonDown( "Escape" ) )
		{
			OnPressBackButton();
		}

		// Escape is handled first, so if both keys go down on the opening screen the quit panel
		// opens and X is then ignored, since the state is no longer Opening.
		if( UnitySingleton<InputManager>.Instance.GetButtonDown( "X" ) && menuState == MenuState.Opening )
		{
			CallGameTypeSelectionPanel();
		}
	}

	public void OnPressBackButton()
	{
		// Every state routed here is accepted by the guard of the method it calls, so each back
		// press moves one level up; states not listed, such as LevelLoading, Quitting and
		// Resetting, ignore the back button.
		switch( menuState )
		{
			case MenuState.Opening:
				CallQuittingPanel();
				break;

			case MenuState.GameTypeSelection:
			case MenuState.Options:
			case MenuState.CardSelection:
			case MenuState.QuitGame:
			case MenuState.RemoveAd:
				CallOpeningPanel();
				break;

			case MenuState.ConfigureControls:
			case MenuState.Credits:
			case MenuState.ResetGame:
				CallOptionsPanel();
				break;

			case MenuState.WorldSelection:
			case MenuState.ChallengeLevelSelection:
				CallGameTypeSelectionPanel();
				break;

			case MenuState.World1LevelSelection:
			case MenuState.World2LevelSelection:
			case MenuState.World3LevelSelection:
				CallWorldSelectionPanel();
				break;

			case MenuState.ChallengeWarning:
				DismissChallangeLevelWarningPanel();
				break;

			case MenuState.CardBuying:
				CallCardSelectionPanel();
				break;

			case MenuState.CardBuyingWarning:
				DismissCardWarningPanel();
				break;

			case MenuState.CardInformationWarning:
				DismissCardInformationPanel();
				break;

			default:
				break;
		}
	}

	#region PANEL CHANGE
	// Main Menu
	public void CallOpeningPanel()
	{
		// Opening itself is not accepted, so calling this on the opening screen neither raises
		// OnCallOpening nor plays the sound.
		if( menuState == MenuState.Options || menuState == MenuState.QuitGame || menuState == MenuState.RemoveAd || menuState == MenuState.CardSelection || menuState == MenuState.GameTypeSelection )
		{
			menuState = MenuState.Opening;

			if( OnCallOpening != null )
			{
				OnCallOpening();
			}

			PlayButtonSfx();
		}
	}

	public void CallGameTypeSelectionPanel()
	{
		if( menuState == MenuState.Opening || menuState == MenuState.WorldSelection || menuState == MenuState.ChallengeLevelSelection )
		{
			menuState = MenuState.GameTypeSelection;

			if( OnCallGameTypeSelection != null )
			{
				OnCallGameTypeSelection();
			}

			PlayButtonSfx();
		}
	}

	public void CallWorldSelectionPanel()
	{
		if( menuState == MenuState.GameTypeSelection || menuState == MenuState.World1LevelSelection || menuState == MenuState.World2LevelSelection || menuState == MenuState.World3LevelSelection )
		{
			menuState = MenuState.WorldSelection;

			if( OnCallWorldSelection != null )
			{
				OnCallWorldSelection();
			}

			PlayButtonSfx();
		}
	}

	/// <summary>
	/// The three world methods play no button sound, unlike the other panel changes.
	/// </summary>
	public void CallWorld1Levels()
	{
		if( menuState == MenuState.WorldSelection )
		{
			menuState = MenuState.World1LevelSelection;

			if( OnCallWorld1Levels != null )
			{
				OnCallWorld1Levels();
			}
		}
	}

	public void CallWorld2Levels()
	{
		if( menuState == MenuState.WorldSelection )
		{
			menuState = MenuState.World2LevelSelection;

			if( OnCallWorld2Levels != null )
			{
				OnCallWorld2Levels();
			}
		}
	}

	public void CallWorld3Levels()
	{
		if( menuState == MenuState.WorldSelection )
		{
			menuState = MenuState.World3LevelSelection;

			if( OnCallWorld3Levels != null )
			{
				OnCallWorld3Levels();
			}
		}
	}

	public void CallChallengeModeLevelsPanel()
	{
		if( menuState == MenuState.GameTypeSelection )
		{
			menuState = MenuState.ChallengeLevelSelection;

			if( OnCallChallengeLevels != null )
			{
				OnCallChallengeLevels();
			}

			PlayButtonSfx();
		}
	}

  /// <summary>
  /// The warning event, the error sound and the ChallengeWarning state happen only from level
  /// selection.
  /// </summary>
  public void OnCallChallengeWarningPanel(int targetValue)
  {
    if( menuState == MenuState.ChallengeLevelSelection )
    {
      // The event is raised while the state is still ChallengeLevelSelection; the state becomes
      // ChallengeWarning only after the handlers and the error sound have run.
      if( OnCallWarningPanel != null )
      {
        OnCallWarningPanel( targetValue );
      }
      PlayButtonErrorSfx();
      menuState = MenuState.ChallengeWarning;
    }
  }

	public void DismissChallangeLevelWarningPanel()
	{
		// No state check here, so calling it from any state returns to ChallengeLevelSelection; it
		// also plays no sound.
		if( OnDismissChallengeWarningPanel != null )
		{
			OnDismissChallengeWarningPanel();
		}

		menuState = MenuState.ChallengeLevelSelection;
	}

	public void CallOptionsPanel()
	{
		// Accepting ConfigureControls, Credits and ResetGame is what lets the back button and
		// ExitConfigureButtons return here.
		if( menuState == MenuState.Opening || menuState == MenuState.Credits || menuState == MenuState.ResetGame || menuState == MenuState.ConfigureControls )
		{
			menuState = MenuState.Options;

			if( OnCallOptions != null )
			{
				OnCallOptions();
			}

			PlayButtonSfx();
		}
	}

  public void CallRemoveAdPanel()
  {
    if( menuState == MenuState.Opening )
    {
      menuState = MenuState.RemoveAd;

      if( OnCallRemoveAd != null )
      {
        OnCallRemoveAd();
      }

      PlayButtonSfx();
    }
  }

  public void CallConfigureControlerPanel()
	{ 
		if( menuState == MenuState.Options )
		{ 
			menuState = MenuState.ConfigureControls;

			if( OnEnterConfigureButtons != null )
			{
				OnEnterConfigureButtons();
			}

			PlayButtonSfx();
		}
	}

	public void CallPrivacyPolicyWebLink()
	{
		if( menuState == MenuState.Options )
		{
			UnitySingleton<MainMenuManager>.Instance.CallPrivacyPolicyPage();
			PlayButtonSfx();
		}
	}

	public void ExitConfigureButtons()
	{
		// The exit event fires whatever the state, but CallOptionsPanel then changes state only
		// from ConfigureControls, Opening, Credits or ResetGame.
		if( OnExitConfigureButtons != null )
		{
			OnExitConfigureButtons();
		}

		CallOptionsPanel();
	}

	public void ResetConfigureButtons()
	{
		if( OnResetConfigureButtons != null )
		{
			OnResetConfigureButtons();
		}

		// Plays the same clip as PlayButtonSfx, written out inline; there is no state check, so it
		// works from any state.
		if( UnitySingleton<MainMenuManager>.Instance.sfxButton != null )
		{
			UnitySingleton<AudioManager>.Instance.PlayOneShot( UnitySingleton<MainMenuManager>.Instance.sfxButton, 1.0f );
		}
	}

	public void CallAndroidTvJoyPadGraphicPanel()
	{
		// Sets ConfigureControls without a guard or sound, so the back button afterwards returns
		// to Options.
		menuState = MenuState.ConfigureControls;

		if( OnCallAndroidTvJoyPadGraphicPanel != null )
		{
			OnCallAndroidTvJoyPadGraphicPanel();
		}
	}

	public void CallResetPanel()
	{
		if( menuState == MenuState.Options )
		{
			menuState = MenuState.ResetGame;

			if( OnCallResetPanel != null )
			{
				OnCallResetPanel();
			}

			PlayButtonSfx();
		}
	}

	public void CallCredtisPanel()
	{
		if( menuState == MenuState.Options )
		{
			menuState = MenuState.Credits;

			if( OnCallCreditsPanel != null )
			{
				OnCallCreditsPanel();
			}

			PlayButtonSfx();
		}
	}

	public void CallCardSelectionPanel()
	{
		if( menuState == MenuState.Opening || menuState == MenuState.CardBuying )
		{
			menuState = MenuState.CardSelection;

			if( OnCallCardSelection != null )
			{
				OnCallCardSelection();
			}

			PlayButtonSfx();
		}
	}

	public void CallSelectedCard( int cardId )
	{
		if( menuState == MenuState.CardSelection )
		{
			menuState = MenuState.CardBuying;

			// OnCallSelectedCard handlers run before OnCallCardBuyingPanel handlers, in this fixed
			// order.
			if( OnCallSelectedCard != null )
			{
				OnCallSelectedCard( cardId );
			}

			if( OnCallCardBuyingPanel != null )
			{
				OnCallCardBuyingPanel();
			}

			PlayButtonSfx();
		}
	}

	public void DismissCardWarningPanel()
	{		
		// Returns to CardBuying, while the information dismiss below returns to CardSelection;
		// both act only from their own warning state.
		if( menuState == MenuState.CardBuyingWarning )
		{
			if( OnDismissCardWarningPanel != null )
			{
				OnDismissCardWarningPanel();
			}

			menuState = MenuState.CardBuying;
		}
	}

	public void DismissCardInformationPanel()
	{
		if( menuState == MenuState.CardInformationWarning )
		{
			if( OnDisableCardInformationPanel != null )
			{
				OnDisableCardInformationPanel();
			}

			menuState = MenuState.CardSelection;
		}
	}

	#endregion

	#region BUTTONS CALLBACKS
	public void CallAchievementPanel()
	{
		if( menuState == MenuState.Opening )
		{
			// These callbacks leave menuState unchanged and delegate to MainMenuManager from one
			// state only: Opening for achievements, Credits for the soundtrack, Options for the
			// pages.
			UnitySingleton<MainMenuManager>.Instance.CallAchievementPanel();
			PlayButtonSfx();
		}
	}

	public void CallSoundtrackOnYoutube()
	{
		if( menuState == MenuState.Credits )
		{
			UnitySingleton<MainMenuManager>.Instance.CallSoundtrackOnYoutube();
			PlayButtonSfx();
		}
	}

  public void CallFacebookPage()
  {
    if( menuState == MenuState.Options )
    {
      UnitySingleton<MainMenuManager>.Instance.CallFacebookPage();
      PlayButtonSfx();
    }
  }

  public void CallTwitterPage()
  {
    if( menuState == MenuState.Options )
    {
      UnitySingleton<MainMenuManager>.Instance.CallTwitterPage();
      PlayButtonSfx();
    }
  }

	public void CallWebPage()
	{
		if( menuState == MenuState.Options )
		{
			UnitySingleton<MainMenuManager>.Instance.CallWebSite();
			PlayButtonSfx();
		}
	}

	public void ResetGame()
	{
		if( menuState == MenuState.ResetGame )
		{
			// Resetting has no back-button mapping, so Escape is ignored from here on; the event
			// is raised before MainMenuManager.ResetGame is called.
			menuState = MenuState.Resetting;

			if( OnResettingGame != null )
			{
				OnResettingGame();
			}

			PlayButtonSfx();

			UnitySingleton<MainMenuManager>.Instance.ResetGame();
		}
	}

	public void QuitGame()
	{
		if( menuState == MenuState.QuitGame )
		{
			// Quitting is set before MainMenuManager.QuitGame is called, so a second press finds a
			// state other than QuitGame and does nothing.
			menuState = MenuState.Quitting;

			UnitySingleton<MainMenuManager>.Instance.QuitGame();

			PlayButtonSfx();
		}
	}

	public void CallQuittingPanel()
	{
		if( menuState == MenuState.Opening)
		{
			menuState = MenuState.QuitGame;

			if( OnCallQuitPanel != null )
			{
				OnCallQuitPanel();
			}

			PlayButtonSfx();
		}
	}

	public void ToggleMusic( bool isOn )
	{
		// Music and sound toggles only take effect on the options panel; elsewhere the value is
		// dropped without an event.
		if( menuState == MenuState.Options )
		{
			if( OnToggleMusic != null )
			{
				OnToggleMusic( isOn );
			}

			PlayButtonSfx();
		}
	}

	public void ToggleSfx( bool isOn )
	{
		if( menuState == MenuState.Options )
		{
			if( OnToggleSfx != null )
			{
				OnToggleSfx( isOn );
			}

			PlayButtonSfx();
		}
	}

	#endregion

	void PlayButtonSfx()
	{
		if( UnitySingleton<MainMenuManager>.Instance.sfxButton != null )
		{
			UnitySingleton<AudioManager>.Instance.PlayOneShot( UnitySingleton<MainMenuManager>.Instance.sfxButton, 1.0f );
		}
	}

	void PlayButtonErrorSfx()
	{
		// Uses MainMenuManager's error clip; no sound plays when it is null.
		if( UnitySingleton<MainMenuManager>.Instance.sfxButtonError != null )
		{
			UnitySingleton<AudioManager>.Instance.PlayOneShot( UnitySingleton<MainMenuManager>.Instance.sfxButtonError, 1.0f );
		}
	}
}
