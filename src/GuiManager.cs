/*
 * Runs the in-game GUI as a state machine held in guiState. Update polls InputManager each frame
 * and acts by state: Escape pauses or resumes, controller buttons pick an action on the
 * end-of-level screen, and Escape leaves button configuration. The public methods, called from UI
 * buttons, change state only from the states they allow, then call GameManager and play the button
 * sound. GameManager's end-of-level event moves the state to Ending, and losing focus or pausing
 * the app pauses the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GuiManager : UnitySingleton<GuiManager>
{
	public enum GuiState
	{
		Running,
		Pausing,
		Ending,
		Loading,
		ConfiguringButtons,
		Restarting,
		Quitting
	};

	public AudioClip sfxButton;

	public GuiState guiState;

	public static event Action OnPressedBackButton;
	public static event Action OnEnterConfigureButtons;
	public static event Action OnExitConfigureButtons;
	public static event Action OnResetConfigureButtons;

	public bool canUseControllerButtons{ get; set; }

	void Awake ()
	{
		ParentToSelectedObject.ParentToObjectWithTag( transform, "Managers" );
	  sfxButton = Resources.Load("Audio/InGame/button") as AudioClip;
		guiState = GuiState.Running;

		// Stays false until set through the public setter; until then the Ending branch of Update
		// ignores controller input.
		canUseControllerButtons = false;
	}

	void OnEnable()
	{
		GameManager.OnEndOfLevel += EndOfLevel;
	}

	void OnDisable()
	{
		GameManager.OnEndOfLevel -= EndOfLevel;
	}

	void Update ()
	{
		if( UnitySingleton<GuiManager>.Instance.guiState == GuiState.Running )
		{
			if( UnitySingleton<InputManager>.Instance.GetButtonDown( "Escape" ) )
			{
				UnitySingleton<GuiManager>.Instance.guiState = GuiState.Pausing;
				UnitySingleton<GameManager>.Instance.PauseGame();
			}
		}
		else if( UnitySingleton<GuiManager>.Instance.guiState == GuiState.Pausing )
		{
			if( UnitySingleton<InputManager>.Instance.GetButtonDown( "Escape" ) )
			{
				UnitySingleton<GuiManager>.Instance.guiState = GuiState.Running;
				UnitySingleton<GameManager>.Instance.ResumeGame();
			}
		}
		else if( UnitySingleton<GuiManager>.Instance.guiState == GuiState.Ending && canUseControllerButtons )
		{
			// The branches are exclusive, so when several buttons go down in one frame jump wins,
			// then fire or Escape, then spell attack; each moves to Loading first, so the branch
			// is not entered again next frame.
			if( UnitySingleton<InputManager>.Instance.JumpButtonDown() )
			{
				guiState = GuiState.Loading;
				UnitySingleton<GameManager>.Instance.LoadNextLevel();
			}

			else if( UnitySingleton<InputManager>.Instance.FireButtonDown() || UnitySingleton<InputManager>.Instance.GetButtonDown( "Escape" ) )
			{
				guiState = GuiState.Loading;
				UnitySingleton<GameManager>.Instance.LoadMainMenu();
			}

			else if( UnitySingleton<InputManager>.Instance.SpellAttackButtonDown() )
			{
				guiState = GuiState.Loading;
				UnitySingleton<GameManager>.Instance.RestartLevel();
			}
		}
		else if( UnitySingleton<GuiManager>.Instance.guiState == GuiState.ConfiguringButtons )
		{
			if( UnitySingleton<InputManager>.Instance.GetButtonDown( "Escape" ) )
			{
				// Escape leaves configuration without raising OnExitConfigureButtons or playing
				// the sound, unlike ExitConfigureButtons.
				if( OnPressedBackButton != null )
				{
					OnPressedBackButton();
				}
				guiState = GuiState.Pausing;
			}
		}
	}

	void OnApplicationPause( bool pause )
	{
		if( pause )
		{
			// Both callbacks route through PauseGame, so when backgrounding triggers both, the
			// second call finds Pausing and does nothing.
			PauseGame();
		}
	}

	void OnApplicationFocus( bool focus )
	{
		if( !focus )
		{
			PauseGame();
		}

	}

	public void PauseGame()
	{
		// Unlike the Escape path in Update, this refuses to pause once GameManager reports game
		// over.
		if( guiState == GuiState.Running && !UnitySingleton<GameManager>.Instance.isGameOver )
		{
			guiState = GuiState.Pausing;
			UnitySingleton<GameManager>.Instance.PauseGame();
		}
	}

	public void ResumeGame()
	{
		if( guiState == GuiState.Pausing )
		{
			guiState = GuiState.Running;
			UnitySingleton<GameManager>.Instance.ResumeGame();

			PlayButtonSfx();
		}
	}

	public void RestartGame()
	{
		if( guiState == GuiState.Pausing || guiState == GuiState.Ending )
		{
			guiState = GuiState.Restarting;
			UnitySingleton<GameManager>.Instance.RestartLevel();

			PlayButtonSfx();
		}
	}

	public void QuitGame()
	{
		if( guiState == GuiState.Pausing || guiState == GuiState.Ending )
		{
			guiState = GuiState.Quitting;
			UnitySingleton<GameManager>.Instance.LoadMainMenu();

			PlayButtonSfx();
		}
	}

	public void LoadNextLevel()
	{
		if( guiState == GuiState.Ending)
		{
			guiState = GuiState.Loading;
			UnitySingleton<GameManager>.Instance.LoadNextLevel();

			PlayButtonSfx();
		}
	}

	public void EnterConfigureButtons()
	{
		if( guiState == GuiState.Pausing )
		{ 
			guiState = GuiState.ConfiguringButtons;

			if( OnEnterConfigureButtons != null )
			{
				OnEnterConfigureButtons();
			}

			PlayButtonSfx();
		}
	}

	public void ExitConfigureButtons()
	{
		if( guiState == GuiState.ConfiguringButtons )
		{ 
			guiState = GuiState.Pausing;

			if( OnExitConfigureButtons != null )
			{
				OnExitConfigureButtons();
			}

			PlayButtonSfx();
		}
	}

	public void ResetConfigureButtons()
	{
		// No state check here, so resetting works from any state.
		if( OnResetConfigureButtons != null )
		{
			OnResetConfigureButtons();
		}

		PlayButtonSfx();
	}

	void PlayButtonSfx()
	{
		// sfxButton is null when Resources.Load found no AudioClip at that path, and then no sound
		// plays.
		if( UnitySingleton<GuiManager>.Instance.sfxButton != null )
		{
			UnitySingleton<AudioManager>.Instance.PlayOneShot( UnitySingleton<GuiManager>.Instance.sfxButton, 1.0f );
		}
	}

	void EndOfLevel()
	{
		guiState = GuiState.Ending;
	}
}
