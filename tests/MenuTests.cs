// One test per main-menu job (M1-M11 of JOBS.md), through the example's StartUp and MainMenu scenes.
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using State = GuiManagerMainMenu.MenuState;

/// <summary>
/// Helpers for the main-menu facts. Selected is whatever the EventSystem has focused.
/// </summary>
public abstract class MenuTest : GameTest
{
	protected static State MenuState
	{
		get { return UnitySingleton<GuiManagerMainMenu>.Instance.menuState; }
	}

	protected static GameObject Selected
	{
		get { return EventSystem.current.currentSelectedGameObject; }
	}

	protected static GameObject Find(string spec)
	{
		return Commands.FindObject(spec);
	}

	protected static T Get<T>(string spec) where T : Component
	{
		return Find(spec).GetComponent<T>();
	}

	/// <summary>The next run of the game: a fresh world started at StartUp (or another scene) on the saved data.</summary>
	protected static void NextRun(int failingLoads = 0, string scene = "StartUp")
	{
		// The ending run's output is checked before the world is rebuilt.
		AssertNoException();
		Engine.Reset();
		// Set after the reset and before Start, so that the new run's first load requests see it.
		InterstitialAd.failingLoads = failingLoads;
		Scenes.Start(scene);
	}

	/// <summary>The time of the last counted ad; nothing but GlobalAdManager's private field shows it.</summary>
	protected static float LastAdTime()
	{
		// If the field is renamed, GetField returns null and GetValue throws. With no
		// GlobalAdManager in the scene, GetValue gets a null target for an instance field and
		// throws.
		FieldInfo field = typeof(GlobalAdManager).GetField("_lastAdShowingTime", BindingFlags.NonPublic | BindingFlags.Instance);
		return (float)field.GetValue(Object.FindObjectOfType<GlobalAdManager>());
	}
}

public class MenuTests : MenuTest
{
	[Fact]
	public void M1_StartUp_SignsInSyncsAndShowsStartPrompt()
	{
		Assert.True(Printed("Scene loaded: StartUp") && Printed("Scene loaded: MainMenu"));
		Assert.Equal("点击开始", Get<Text>("StartText").text);

		// The saved count is reported to the platform as +40 between 1.9 s and 2.1 s after start.
		SaveData.SetInt("ACHIEVEMENT_ID_KILL_ENEMIES_Count", 40);
		SaveData.SetBool("SavedJoystickConnectionStatus", true, true);
		NextRun();
		Play("wait 1.9");
		Assert.False(Printed("Achievement steps: ACHIEVEMENT_ID_KILL_ENEMIES +40"));
		Play("wait 0.2");
		Assert.True(Printed("Achievement steps: ACHIEVEMENT_ID_KILL_ENEMIES +40"));
		// With gamepad status saved as true, the start prompt's text changes.
		Assert.Equal("按 ''X'' 开始", Get<Text>("StartText").text);
	}

	[Fact]
	public void M2_MenuNavigation_FollowsGuardsFocusesAndSounds()
	{
		// The prompt's alpha differs between two reads 0.1 s apart, so it pulses while Opening.
		CanvasRenderer prompt = Get<CanvasRenderer>("StartText");
		Play("wait 0.1");
		float pulse = prompt.GetAlpha();
		Play("wait 0.1");
		Assert.NotEqual(pulse, prompt.GetAlpha());

		(string, State, string)[] steps =
		{
			("press X", State.GameTypeSelection, "AdventureButton"),
			("press Escape", State.Opening, "OptionsButton"),
			("click StartButton", State.GameTypeSelection, "AdventureButton"),
			("click AdventureButton", State.WorldSelection, "World1Button"),
			("click World1Button", State.World1LevelSelection, "World1Levels/LevelButton#1"),
			("press Escape", State.WorldSelection, "World1Button"),
			("click BackButton", State.GameTypeSelection, "AdventureButton"),
			("click ChallengeButton", State.ChallengeLevelSelection, "ChallengeLevels/ChallengeButton#1"),
			("press Escape", State.GameTypeSelection, "AdventureButton"),
			("press Escape", State.Opening, "OptionsButton"),
			("click OptionsButton", State.Options, "MusicToggle"),
			("click CreditsButton", State.Credits, "YoutubeButton"),
			("press Escape", State.Options, "MusicToggle"),
			("click ResetGameButton", State.ResetGame, "ResetYesButton"),
			("click ResetNoButton", State.Options, "MusicToggle"),
			("click ConfigureControlsButton", State.ConfigureControls, "MusicToggle"),
			("press Escape", State.Options, "MusicToggle"),
			("press Escape", State.Opening, "OptionsButton"),
			("click CardsButton", State.CardSelection, "CardGrid/" + Find("CardGrid").transform.GetChild(0).name),
			("press Escape", State.Opening, "OptionsButton"),
			("click QuitButton", State.QuitGame, "QuitNoButton"),
			("click QuitNoButton", State.Opening, "OptionsButton"),
			("click RemoveAdButton", State.RemoveAd, "OptionsButton"),
			("press Escape", State.Opening, "OptionsButton"),
		};
		// Each step must set the state and the focus and play exactly one button sound. 0.1 s
		// later the prompt pulses only in Opening, QuitGame and RemoveAd, and holds at alpha 1 in
		// every other state.
		foreach ((string command, State state, string focus) in steps)
		{
			Engine.Output.Clear();
			Play(command);
			Assert.Equal((command, state, Find(focus)), (command, MenuState, Selected));
			Assert.Equal(new[] { "Sound: sfxButton" }, Engine.Output.FindAll(line => line.StartsWith("Sound:")));
			Play("wait 0.1");
			Assert.Equal(state == State.Opening || state == State.QuitGame || state == State.RemoveAd, prompt.GetAlpha() != 1f);
		}
	}

	[Fact]
	public void M3_AdventureLevelSelect_ShowsSavedProgressNavigatesAndLoads()
	{
		foreach (string key in new[] { "World2_1", "World2_3", "Found_World2_Level_3_Villager_0", "Found_World2_Level_3_Villager_2", "FoundChest_World2_3" })
		{
			SaveData.SetBool(key, true);
		}
		Play("load MainMenu", "click StartButton", "click AdventureButton", "click World2Button");
		Assert.Equal(State.World2LevelSelection, MenuState);

		// World2_1 and World2_3 are unlocked, so the labels read 1, "", 3, "", and levels 2 and 4
		// carry locks.
		Selectable[] levels = Enumerable.Range(1, 10).Select(i => Get<Selectable>("World2Levels/LevelButton#" + i)).ToArray();
		Selectable boss = Get<Selectable>("World2LevelsPanel/BossButton");
		Assert.Same(levels[0].gameObject, Selected);
		Assert.Equal(new[] { "1", "", "3", "" }, levels.Take(4).Select(b => b.GetComponentInChildren<Text>().text));
		Assert.Equal(new[] { false, true, false, true }, levels.Take(4).Select(b => b.transform.Find("Lock") != null));
		// Villagers 0 and 2 of level 3 were found, yet icons 0 and 1 are shown, because the icons
		// count found villagers in order.
		Assert.Equal(new[] { true, true, false, true }, new[] { "Villager_0", "Villager_1", "Villager_2", "Chest" }.Select(n => levels[2].transform.Find(n).GetComponent<Image>().enabled));
		Assert.NotNull(boss.transform.Find("Lock"));

		// The grid has five levels per row. Level 1 goes right to 2 and down to 6; level 6 goes up
		// to 1 and down to the boss; level 5 has no right-hand neighbor; the boss goes up to level
		// 8, which is levels[7].
		Assert.Equal(new[] { levels[1], levels[5], null }, new[] { levels[0].navigation.selectOnRight, levels[0].navigation.selectOnDown, levels[0].navigation.selectOnLeft });
		Assert.Equal(new[] { null, levels[0], boss }, new[] { levels[5].navigation.selectOnLeft, levels[5].navigation.selectOnUp, levels[5].navigation.selectOnDown });
		Assert.Null(levels[4].navigation.selectOnRight);
		Assert.Same(levels[7], boss.navigation.selectOnUp);

		Play("click World2Levels/LevelButton#3");
		Assert.True(Printed("Scene loaded: World2_3"));
	}

	[Fact]
	public void M4_ChallengeLevelSelect_UnlocksByVillagersShowsStopwatchesAndLoads()
	{
		// A villager in world-1 levels 1-5 and another in world-3 levels 1-5 unlock
		// ChallengeButton#2.
		for (int level = 1; level <= 5; level++)
		{
			SaveData.SetBool("Found_World1_Level_" + level + "_Villager_0", true);
			SaveData.SetBool("Found_World3_Level_" + level + "_Villager_2", true);
		}
		SaveData.SetBool("TimeLevel_2Achieved_0_StopwatchCount", true);
		SaveData.SetBool("TimeLevel_2Achieved_2_StopwatchCount", true);
		Play("load MainMenu", "click StartButton", "click ChallengeButton");
		Assert.Equal(State.ChallengeLevelSelection, MenuState);
		Assert.Same(Find("ChallengeLevels/ChallengeButton#1"), Selected);
		// Saved stopwatches 0 and 2 show icons 0 and 1, so again the count is shown in order.
		Assert.Equal(new[] { true, true, false }, new[] { "Stopwatch_0", "Stopwatch_1", "Stopwatch_2" }.Select(n => Get<Image>("ChallengeLevels/ChallengeButton#2/" + n).enabled));

		Play("click ChallengeLevels/ChallengeButton#2");
		Assert.True(Printed("Scene loaded: TimeLevel_2"));
	}

	[Fact]
	public void M5_Cards_KeepShuffledOrderAndBuyWithJustEnoughGold()
	{
		// The shuffled order differs from 0-9 and is the same after a reload.
		string[] order = CardOrder();
		Assert.NotEqual(Enumerable.Range(0, 10).Select(i => "CardSmall_" + i), order);
		SaveData.SetInt("SavedGoldCount", 3000);
		Play("load MainMenu");
		Assert.Equal(order, CardOrder());

		// Choosing card 3 shows only its big card and focuses its buy button.
		Play("click CardsButton", "click CardGrid/CardSmall_3");
		Assert.Equal(State.CardBuying, MenuState);
		Assert.Equal(Enumerable.Range(0, 10).Select(i => i == 3 ? 1f : 0f), Enumerable.Range(0, 10).Select(i => Get<CanvasGroup>("CardBig_" + i).alpha));
		Assert.Same(Find("BuyButton_3"), Selected);

		// 3000 gold buys card 3 and leaves exactly 0.
		Play("click BuyButton_3", "prefs");
		Assert.True(Printed("SavedGoldCount = 0") && Printed("Card_3_Acquired = 1") && Printed("CurrentCardCount = 1") && Printed("FullManaOnStartup = 1"));
		Assert.True(Printed("Achievement steps: ACHIEVEMENT_ID_GET_ALL_CARDS +1"));
	}

	static string[] CardOrder()
	{
		Transform grid = Find("CardGrid").transform;
		return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name).ToArray();
	}

	[Fact]
	public void M6_Options_TogglesSoundOpensLinksAndCountsReadInfo()
	{
		// The music toggle silences the menu theme and saves volume 0.
		Play("click OptionsButton", "click MusicToggle", "prefs");
		Assert.Equal(0f, Get<AudioSource>("PlayMainMenuTheme").volume);
		Assert.True(Printed("MasterMusicVolume = 0"));

		// SfxToggle is clicked last, so the Credits and Youtube clicks below play no sound.
		Play("click PrivacyPolicyButton", "click FacebookButton", "click TwitterButton", "click WebSiteButton", "click SfxToggle");
		Assert.Equal(4, new[] { "PRIVACY_POLICY_URL", "FACEBOOK_PAGE_URL", "TWITTER_PAGE_URL", "WEB_SITE_URL" }.Count(url => Printed("Open URL: " + url)));

		Engine.Output.Clear();
		Play("click CreditsButton", "click YoutubeButton");
		Assert.Equal(State.Credits, MenuState);
		Assert.DoesNotContain(Engine.Output, line => line.StartsWith("Sound:"));
		Assert.True(Printed("Open URL: SOUNDTRACK_URL") && Printed("Achievement progress: ACHIEVEMENT_ID_READ_INFO 100%"));
	}

	[Fact]
	public void M7_ControlsSetup_TintsMovesSavesPlacesResetsAndPicksGamepad()
	{
		// In setup the controls are tinted red at half alpha; after confirming they are tinted
		// white at half alpha.
		Play("click OptionsButton", "click ConfigureControlsButton");
		Assert.Equal(new Color(1f, 0f, 0f, 0.5f), Get<Image>("JumpButton").color);

		// Jump ends at 200 + 40 = 240 and -20, and a level uses that saved place.
		Play("drag JumpButton 40 -20", "click ConfirmButton");
		Assert.Equal(State.Options, MenuState);
		Assert.Equal(new Color(1f, 1f, 1f, 0.5f), Get<Image>("JumpButton").color);
		Play("load World1_1");
		Assert.Equal(new Vector2(240f, -20f), Get<RectTransform>("ActionControls/JumpButton").anchoredPosition);

		Play("load MainMenu", "click OptionsButton", "click ConfigureControlsButton");
		Assert.Equal(new Vector2(240f, -20f), Get<RectTransform>("JumpButton").anchoredPosition);
		// Reset puts Jump back at 200,0 and deletes both forms of its key.
		Play("click ResetControlsButton");
		Assert.Equal(new Vector2(200f, 0f), Get<RectTransform>("JumpButton").anchoredPosition);
		Assert.False(SaveData.HasKey("JumpButtonSavedPosition") || SaveData.HasKey("JumpButtonSavedPositionX"));

		Play("click GamepadToggle", "prefs");
		Assert.True(Printed("SavedJoystickConnectionStatus = 1"));
	}

	[Fact]
	public void M8_ResetGame_DeletesSavedProgressAndReloadsMenu()
	{
		SaveData.SetBool("World1_2", true);
		SaveData.SetInt("SavedGoldCount", 700, true);
		// Reset reloads MainMenu, which raises its load count to 2, and the saved progress and
		// gold are gone from the dump.
		Play("click OptionsButton", "click ResetGameButton", "click ResetYesButton", "prefs");
		Assert.Equal(2, Engine.Output.Count(line => line == "Scene loaded: MainMenu"));
		Assert.Equal(State.Opening, MenuState);
		Assert.False(Printed("World1_2 = 1") || Printed("SavedGoldCount = 700"));
	}

	[Fact]
	public void M9_Quit_NoGoesBackYesQuits()
	{
		Play("click QuitButton", "click QuitNoButton");
		Assert.Equal(State.Opening, MenuState);
		Assert.False(Printed("Application quit"));

		Play("press Escape", "click QuitYesButton");
		Assert.Equal(State.Quitting, MenuState);
		Assert.True(Printed("Application quit"));
	}

	[Fact]
	public void M10_Ads_KeepsInterstitialLoadedAndCountsAdAfterMenuLoad()
	{
		// An ad is already loaded at startup.
		Assert.True(Printed("Ad loaded"));
		float before = LastAdTime();
		// At the moment of the quit the ad time is unchanged; within 0.15 s of it, the ad is shown
		// and counted.
		Play("load World1_1", "wait 1", "press Escape", "click QuitButton");
		float quitAt = Time.time;
		Assert.Equal(before, LastAdTime());
		Play("wait 0.15");
		Assert.InRange(LastAdTime(), quitAt, quitAt + 0.15f);
		Assert.True(Printed("Ad shown"));
	}

	[Fact]
	public void M11_AchievementsPanel_SignsInWhenNeededAndOpensView()
	{
		Play("click AchievementsButton");
		Assert.True(Printed("Sound: sfxButton") && Printed("Achievements UI shown"));

		// Starting at MainMenu bypasses StartUp, so the user is not signed in. The achievements
		// click signs in first and then opens the view.
		NextRun(scene: "MainMenu");
		Assert.False(Social.localUser.authenticated);
		Play("click AchievementsButton");
		Assert.True(Social.localUser.authenticated && Printed("Achievements UI shown"));
	}
}
