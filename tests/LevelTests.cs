// One test per level job L1-L11 of JOBS.md, driven through the example's level scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Helpers that read singletons and UI objects by name on each call, so every value reflects the
/// currently loaded scene.
/// </summary>
public abstract class LevelTest : GameTest
{
	protected static GameManager Game
	{
		get { return UnitySingleton<GameManager>.Instance; }
	}

	protected static GuiManager Gui
	{
		get { return UnitySingleton<GuiManager>.Instance; }
	}

	protected static TimeLevelManager Clock
	{
		get { return UnitySingleton<TimeLevelManager>.Instance; }
	}

	protected static string Scene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	/// <summary>
	/// FindObject returns null for a missing object (see the CrumblingGround check), so this throws
	/// a NullReferenceException instead of returning false.
	/// </summary>
	protected static bool Shown(string name)
	{
		return Commands.FindObject(name).GetComponent<Image>().enabled;
	}

	protected static float Alpha(string name)
	{
		return Commands.FindObject(name).GetComponent<CanvasGroup>().alpha;
	}

	protected static string Label(string name)
	{
		return Commands.FindObject(name).GetComponent<Text>().text;
	}

	/// <summary>
	/// Matches whole lines exactly, unlike the prefix match in AssertNoException.
	/// </summary>
	protected static int Count(string line)
	{
		return Engine.Output.Count(l => l == line);
	}

	// A saved key as the PlayerPrefs file holds it, read through the example's "prefs" command.
	protected static bool Saved(string key, string value)
	{
		// The output length before the command marks where this dump begins, so only this prefs
		// call's lines are searched and not older dumps. Each Saved call therefore prints a full
		// dump of its own.
		int from = Engine.Output.Count;
		Play("prefs");
		return Engine.Output.Skip(from).Contains(key + " = " + value);
	}
}

public class LevelTests : LevelTest
{
	[Fact]
	public void L1_Hud_FollowsGameManagerEventsAndSavedState()
	{
		// The HUD is built from saved state when the level loads: 100 gold, the extra-life icon,
		// and one found villager.
		SaveData.SetInt("SavedGoldCount", 100);
		SaveData.SetBool("ExtraOneTimeLife", true);
		SaveData.SetBool("Found_World1_Level_2_Villager_1", true);
		Play("load World1_2");
		Assert.Equal("100", Label("CoinText"));
		Assert.True(Shown("ExtraLife"));
		// One found villager shows Villager_1 even though the saved index is 1. The icons count
		// found villagers in order rather than by their index.
		Assert.True(Shown("Villager_1") && !Shown("Villager_2"));
		Assert.Equal("- LEVEL  2 -", Label("PauseLevelName"));

		// Gold goes from 100 to 150, a lost life hides Life_3, and the second villager found shows
		// Villager_2.
		Play("send GameManager CollectGold 50", "send GameManager DecreaseLifeCount", "send GameManager FoundVillager 0",
			"send GameManager FoundChest", "send GameManager GetMana", "send GameManager UseMana");
		Assert.Equal("150", Label("CoinText"));
		Assert.False(Shown("Life_3"));
		Assert.True(Shown("Villager_2"));
		// Villager 1 was already found, so it is not counted again and Villager_3 stays hidden.
		Play("send GameManager FoundVillager 1");
		Assert.False(Shown("Villager_3"));
		Assert.True(Shown("ChestFull") && !Shown("ChestEmpty"));
		// After getting and then using mana, the shown mana ends at 2.
		Assert.True(Shown("Mana_2") && !Shown("Mana_3"));

		// ExtraMana adds an empty extra slot, which appears on the next level load.
		SaveData.SetBool("ExtraMana", true);
		Play("load World1_3");
		Assert.True(Shown("ExtraManaEmpty") && !Shown("Mana_4"));
	}

	[Fact]
	public void L2_Pause_StopsTimeShowsMenuResumesRestartsAndQuits()
	{
		// Pausing stops time (timeScale 0) and fades in the menu and the black panel.
		Play("load World1_1", "click PauseButton");
		Assert.Equal(GuiManager.GuiState.Pausing, Gui.guiState);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1f, Alpha("PauseMenu"));
		Assert.Equal(1f, Alpha("BlackPanel"));

		Play("click ResumeButton");
		Assert.Equal(GuiManager.GuiState.Running, Gui.guiState);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0f, Alpha("PauseMenu"));

		// Focus loss pauses the game again, which makes RestartButton usable; the reload raises
		// the load count to 2.
		Play("focus false", "click RestartButton");
		Assert.Equal(2, Count("Scene loaded: World1_1"));
		// Escape pauses again so that QuitButton can take the player to MainMenu.
		Play("press Escape", "click QuitButton");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void L3_OnScreenControls_SetAndClearInputManagerFlags()
	{
		// Touching the arrow sets both the left flag and the shared control flag.
		Play("load World1_1", "touch LeftButton");
		InputManager input = UnitySingleton<InputManager>.Instance;
		Assert.True(input.leftButtonDown && input.controlButtonPressed);
		// Dragging 280 units right across the same control switches it to right.
		Play("drag LeftButton 280 0");
		Assert.True(input.rightButtonDown && !input.leftButtonDown);
		// Releasing clears both the direction and the control flag.
		Play("release LeftButton");
		Assert.False(input.rightButtonDown || input.controlButtonPressed);

		// The jump touch sets only anyButtonHasPressed, not jumpButtonDown.
		Play("touch JumpButton");
		Assert.True(input.anyButtonHasPressed);
		Assert.False(input.jumpButtonDown);
		Play("release JumpButton");
		Assert.False(input.anyButtonHasPressed);

		// While the configure screen is open, touches on the controls set no flags.
		Play("click PauseButton", "click ConfigureButton", "touch JumpButton", "touch LeftButton");
		Assert.False(input.anyButtonHasPressed || input.leftButtonDown);
	}

	[Fact]
	public void L4_EndOfAdventureLevel_ShowsScoreInStepsSavesAndThenOffersButtons()
	{
		// At 3.5 s after the end, the score panel shows one red point for the one villager, and
		// the villager and chest sounds have played. The buttons are not usable yet.
		Play("load World1_1", "send GameManager FoundVillager 0", "send GameManager FoundChest",
			"send GameManager CollectGold 300", "send GameManager EndOfLevel", "wait 3.5");
		Assert.Equal(1f, Alpha("BlackPanel"));
		Assert.Equal(1f, Alpha("ScorePanel"));
		Assert.True(Shown("RedPoint_0") && !Shown("RedPoint_1"));
		Assert.True(Printed("Sound: sfxVillager") && Printed("Sound: sfxChest"));
		Assert.False(Gui.canUseControllerButtons);

		// At 4 s the buttons are usable and the panel-move sound has played. The next level's
		// unlock, the villager, the chest and the 300 gold are all in the prefs file.
		Play("wait 0.5");
		Assert.True(Gui.canUseControllerButtons);
		Assert.True(Printed("Sound: sfxPanelMove"));
		Assert.True(Saved("World1_2", "1") && Saved("Found_World1_Level_1_Villager_0", "1")
			&& Saved("FoundChest_World1_1", "1") && Saved("SavedGoldCount", "300"));
		Play("click NextLevelButton");
		Assert.Equal("World1_2", Scene);
	}

	[Fact]
	public void L5_ChallengeLevel_ClockSacksStopwatchesAndBestTime()
	{
		// Until Jump is pressed, the hint stays shown and the clock stays at 0.
		Play("load TimeLevel_1", "wait 1");
		Assert.Equal(1f, Alpha("ChallengeHintPanel"));
		Assert.Equal(0f, Clock.currentTime);

		// Two sacks hit at 2 s leave "1" on the counter and about 2 s on the clock.
		Play("press Jump", "wait 2", "send Sack_1 MsgGetHitByPlayer 10", "send Sack_2 MsgGetHitByPlayer 10");
		Assert.Equal(0f, Alpha("ChallengeHintPanel"));
		Assert.Equal("1", Label("SackText"));
		Assert.InRange(Clock.currentTime, 1.9f, 2.2f);

		// The third sack ends the level. A time this short earns all three stopwatches, and the
		// saved best time equals the run's time.
		Play("send Sack_3 MsgGetHitByPlayer 10", "wait 4");
		Assert.True(Game.isGameOver);
		Assert.Equal(new[] { true, true, true }, Clock.achievedStopWatch);
		Assert.True(Printed("Sound: sfxStopWatch_3"));
		Assert.True(Saved("TimeLevel_1Achieved_2_StopwatchCount", "1"));
		Assert.Equal(Clock.currentTime, SaveData.GetFloat("TimeLevel_1_BestTime"));
	}

	[Fact]
	public void L6_BossLevel_NameHealthBarDefeatAndNextWorld()
	{
		Play("load BossLevel_1");
		Assert.Equal("!!! BEETHOR !!!", Label("BossNameText"));
		Assert.Equal(1f, Alpha("BossNamePanel"));
		// The name panel is gone after 3.5 s. One 10-point hit brings the bar to 0.8, so the boss
		// has five hits.
		Play("wait 3.5", "send Boss MsgGetHitByPlayer 10");
		Assert.Equal(0f, Alpha("BossNamePanel"));
		Assert.Equal(0.8f, Commands.FindObject("BossRedBar").transform.localScale.x, 3);

		// The spell hit counts as one of the five.
		Play("send Boss MsgGetHitByPlayer 10", "send Boss MsgGetHitByPlayerSpell 10", "send Boss MsgGetHitByPlayer 10",
			"send Boss MsgGetHitByPlayer 10", "wait 1.5");
		// 1.5 s after the defeat, the panel is shown, the achievement is set, world 2 is unlocked
		// and the scene has not changed yet; 2 s later it is World2_1.
		Assert.Equal(1f, Alpha("BossDefeatPanel"));
		Assert.True(SaveData.GetBool("ACHIEVEMENT_ID_BEAT_BEE_THOR_HasComplete"));
		Assert.True(Saved("World2_1", "1"));
		Assert.Equal("BossLevel_1", Scene);
		Play("wait 2");
		Assert.Equal("World2_1", Scene);
	}

	[Fact]
	public void L7_LevelObjects_DoorsLeverKeyAndLockedDoor()
	{
		List<bool> inputs = new List<bool>();
		string lever = null;
		Action<bool> record = inputs.Add;
		Action<string> pulled = id => lever = id;
		// These handlers are static events that outlive the test, so the finally block removes
		// them; otherwise later facts would keep adding to this list.
		LevelDoorTrigger.ActivateInputs += record;
		Lever.OnActivateLever += pulled;
		try
		{
			// Entering the door turns input off (false) at 0.1 s and back on (true) by 0.3 s. By
			// then the player stands at DoorBSpawn.
			Play("load World1_1", "click DoorAEnterButton", "wait 0.1");
			Assert.Equal(new[] { false }, inputs);
			Play("wait 0.2");
			Assert.Equal(new[] { false, true }, inputs);
			Assert.Equal(Commands.FindObject("DoorBSpawn").transform.position, Game.player.position);

			Play("send Lever MsgGetHitByPlayer 10");
			Assert.Equal("Lever", lever);
			Assert.Equal("LeverActive", Commands.FindObject("Lever").GetComponent<SpriteAnimator>().currentClip);

			// Picking up the key shows its icon; touching the locked door uses up the key and
			// deactivates the door.
			Play("send Key OnTriggerEnter2D Player");
			Assert.True(Shown("KeyIcon"));
			Play("send Door OnTriggerEnter2D Player");
			Assert.False(Shown("KeyIcon"));
			Assert.False(Commands.FindObject("Door").activeSelf);
		}
		finally
		{
			LevelDoorTrigger.ActivateInputs -= record;
			Lever.OnActivateLever -= pulled;
		}
	}

	[Fact]
	public void L8_LevelMusic_WorldThemeKeptDippedAndRemoved()
	{
		// Loading a second level of the same world plays its theme only once.
		Play("load World1_1", "load World1_2");
		Assert.Equal(1, Count("Sound: World_1_Theme"));
		AudioSource music = UnityEngine.Object.FindObjectOfType<PlayMainTheme>().GetComponent<AudioSource>();
		// At the end of a level the music dips to 0.35 and is back at 1 after 2.6 s.
		Play("send GameManager EndOfLevel", "wait 0.1");
		Assert.Equal(0.35f, music.volume, 3);
		Play("wait 2.5");
		Assert.Equal(1f, music.volume, 3);

		// Changing worlds starts the new theme and then the old one again.
		Play("load World2_1", "load World1_1");
		Assert.Equal(1, Count("Sound: World_2_Theme"));
		Assert.Equal(2, Count("Sound: World_1_Theme"));
		// Both challenge levels use the world-2 theme, and the count rises by only one across the
		// two loads.
		Play("load TimeLevel_3", "load TimeLevel_4");
		Assert.Equal(2, Count("Sound: World_2_Theme"));
		// MainMenu removes the theme object.
		Play("load MainMenu");
		Assert.Null(UnityEngine.Object.FindObjectOfType<PlayMainTheme>());
	}

	[Fact]
	public void L9_Achievements_KillsAndBreaksSavedAndReportedOnLeaving()
	{
		// Kills and breaks are not saved while in the level.
		Play("load World1_1", "send Enemy MsgGetHitByPlayer 30", "send Box MsgGetHitByPlayer 10");
		Assert.Equal(0, SaveData.GetInt("ACHIEVEMENT_ID_KILL_ENEMIES_Count"));
		// Leaving through Quit saves them and reports each as one platform step.
		Play("click PauseButton", "click QuitButton");
		Assert.Equal(1, SaveData.GetInt("ACHIEVEMENT_ID_KILL_ENEMIES_Count"));
		Assert.Equal(1, SaveData.GetInt("ACHIEVEMENT_ID_BREAK_BOXES_AND_VASES_Count"));
		Assert.Equal(1, PlayGamesPlatform.Instance.steps["ACHIEVEMENT_ID_KILL_ENEMIES"]);
		Assert.Equal(1, PlayGamesPlatform.Instance.steps["ACHIEVEMENT_ID_BREAK_BOXES_AND_VASES"]);
	}

	[Fact]
	public void L10_SaveData_ValuesPersistAcrossRuns()
	{
		SaveData.SetInt("Int", 7);
		SaveData.SetFloat("Float", 1.5f);
		SaveData.SetString("String", "CardSmall_2");
		SaveData.SetBool("Bool", true);
		SaveData.SetVector2("Vector2", new Vector2(20, -40));
		SaveData.SetVector3("Vector3", new Vector3(1, 2, 3), true);
		// Reset keeps the same prefs folder through the environment variable, so this reads back
		// what the earlier run saved.
		Engine.Reset();
		Assert.Equal(7, SaveData.GetInt("Int"));
		Assert.Equal(1.5f, SaveData.GetFloat("Float"));
		Assert.Equal("CardSmall_2", SaveData.GetString("String"));
		Assert.True(SaveData.GetBool("Bool"));
		// A Vector2 is read back as a Vector3 with z equal to 0.
		Assert.Equal(new Vector3(20, -40, 0), SaveData.GetVector2("Vector2"));
		Assert.Equal(new Vector3(1, 2, 3), SaveData.GetVector3("Vector3"));
		Assert.True(SaveData.HasKey("Vector2"));
	}

	[Fact]
	public void L11_Device_NotATelevisionAndSixtyFramesASecond()
	{
		Assert.Equal(60, Application.targetFrameRate);
		Assert.False(UnitySingleton<JoystickConnectionStatus>.Instance.joystickConnected);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<GlobalAdManager>());
	}
}
