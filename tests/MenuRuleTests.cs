// The rules, branches and error paths the main-menu jobs rest on: guards, locks, gold, snapping, ads.
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GuiManagerMainMenu.MenuState;

/// <summary>
/// All clicks in these facts are checked against the menu state the game is in when they happen.
/// </summary>
public class MenuRuleTests : MenuTest
{
	[Fact]
	public void Guards_PressesOutsideTheirStatesChangeNothing()
	{
		// The output is cleared so that any sound or line printed by the clicks below fails the
		// Empty check.
		Engine.Output.Clear();
		// Every one of these buttons belongs to a state other than Opening, so none of them may
		// change the state, the selection, the output or the saved volumes.
		foreach (string button in new[] { "AdventureButton", "ChallengeButton", "CardGrid/CardSmall_0", "MusicToggle", "SfxToggle", "PrivacyPolicyButton",
			"FacebookButton", "TwitterButton", "WebSiteButton", "CreditsButton", "YoutubeButton", "ResetGameButton", "ResetYesButton", "ConfigureControlsButton", "QuitYesButton" })
		{
			Play("click " + button);
		}
		Assert.Equal(State.Opening, MenuState);
		Assert.Null(Selected);
		Assert.Empty(Engine.Output);
		Assert.False(SaveData.HasKey("MasterMusicVolume") || SaveData.HasKey("MasterSfxVolume"));

		// After the player confirms quitting, keys and clicks are ignored and the focus stays on
		// QuitNoButton.
		Play("click QuitButton", "click QuitYesButton");
		Engine.Output.Clear();
		Play("press Escape", "press X", "click QuitYesButton", "click StartButton", "click OptionsButton", "click CardsButton");
		Assert.Equal(State.Quitting, MenuState);
		Assert.Same(Find("QuitNoButton"), Selected);
		Assert.Empty(Engine.Output);
	}

	[Fact]
	public void LockedWorldLevelAndBoss_PlayErrorSoundAndStay_UnlockedBossLoads()
	{
		// On a fresh save, world 3, level 2 and the world-1 boss are locked. Each click on them
		// plays only the error sound, and the state stays where it was.
		Play("click StartButton", "click AdventureButton");
		Engine.Output.Clear();
		Play("click World3Button");
		Assert.Equal(State.WorldSelection, MenuState);
		Assert.Equal(new[] { "Sound: sfxButtonError" }, Engine.Output);
		Play("click World1Button");
		Engine.Output.Clear();
		Play("click World1Levels/LevelButton#2", "click World1LevelsPanel/BossButton");
		Assert.Equal(State.World1LevelSelection, MenuState);
		Assert.Equal(new[] { "Sound: sfxButtonError", "Sound: sfxButtonError" }, Engine.Output);

		// Saving the boss key unlocks its button.
		SaveData.SetBool("BossLevel_1", true);
		Play("load MainMenu", "click StartButton", "click AdventureButton", "click World1Button", "click World1LevelsPanel/BossButton");
		Assert.True(Printed("Scene loaded: BossLevel_1"));
	}

	[Fact]
	public void LockedChallenge_ShowsWarningWithTargetAndBackDismissesIt()
	{
		Play("click StartButton", "click ChallengeButton");
		Engine.Output.Clear();
		// Challenge 4 is locked. After the 0.3 s fade, its warning shows the target 30 and blocks
		// raycasts.
		Play("click ChallengeLevels/ChallengeButton#4", "wait 0.3");
		CanvasGroup warning = Get<CanvasGroup>("ChallengeWarningPanel");
		Assert.Equal(State.ChallengeWarning, MenuState);
		Assert.Equal("30", Get<Text>("TargetValue").text);
		Assert.True(warning.alpha == 1f && warning.blocksRaycasts);
		Assert.Equal(new[] { "Sound: sfxButtonError" }, Engine.Output);

		// Escape, followed by the 0.4 s fade, hides the warning and returns to the challenge level
		// selection.
		Play("press Escape", "wait 0.4");
		Assert.Equal(State.ChallengeLevelSelection, MenuState);
		Assert.True(warning.alpha == 0f && !warning.blocksRaycasts);
	}

	[Fact]
	public void Cards_TooLittleGoldWarnsAndAlreadyBoughtRefuses_GoldKept()
	{
		// With 1600 gold, card 1 cannot be bought, since M5 needs 3000 for card 3. The purchase
		// shows a warning, and Escape returns to the card view.
		SaveData.SetInt("SavedGoldCount", 1600);
		SaveData.SetBool("Card_0_Acquired", true);
		Play("load MainMenu", "click CardsButton", "click CardGrid/CardSmall_1");
		Engine.Output.Clear();
		Play("click BuyButton_1");
		Assert.Equal(State.CardBuyingWarning, MenuState);
		Assert.Equal(new[] { "Sound: sfxButtonError" }, Engine.Output);
		Play("press Escape");
		Assert.Equal(State.CardBuying, MenuState);

		Play("press Escape", "click CardGrid/CardSmall_0");
		Engine.Output.Clear();
		// Card 0 is already owned, so buying it again plays the error sound only.
		Play("click BuyButton_0");
		Assert.Equal(State.CardBuying, MenuState);
		Assert.Equal(new[] { "Sound: sfxButtonError" }, Engine.Output);
		// Gold stays at 1600 and the card count stays at 0, because card 0 was set directly and
		// never bought.
		Assert.Equal((1600, 0, false), (SaveData.GetInt("SavedGoldCount"), SaveData.GetInt("CurrentCardCount"), SaveData.GetBool("Card_1_Acquired")));
	}

	[Fact]
	public void Drag_SnapsToTwentyUnitGridAndConfirmSavesOnlyMovedButtons()
	{
		// Outside the configure screen a drag moves nothing, so JumpButton stays at its default of
		// 200,0.
		Play("drag JumpButton 40 40");
		Assert.Equal(new Vector2(200f, 0f), Get<RectTransform>("JumpButton").anchoredPosition);

		// Positions snap to the nearest multiple of 20. Jump: 200 + 31 = 231 becomes 240, and -9
		// becomes 0. Fire moves 9, under half a cell, so it snaps back to where it was.
		Play("click OptionsButton", "click ConfigureControlsButton", "drag JumpButton 31 -9", "drag FireButton 9 0", "drag LeftButton -29 11");
		Assert.Equal(new Vector2(240f, 0f), Get<RectTransform>("JumpButton").anchoredPosition);
		Assert.Equal(new Vector2(-200f, 0f), Get<RectTransform>("FireButton").anchoredPosition);
		Assert.Equal(new Vector2(-140f, 20f), Get<RectTransform>("LeftButton").anchoredPosition);

		// Only buttons that ended up away from their default get a saved key.
		Play("click ConfirmButton");
		Assert.True(SaveData.HasKey("JumpButtonSavedPosition") && SaveData.HasKey("LeftArrowButtonSavedPosition"));
		Assert.False(SaveData.HasKey("FireButtonSavedPosition") || SaveData.HasKey("SpellAttackButtonSavedPosition") || SaveData.HasKey("RightArrowButtonSavedPosition"));

		// Dragging Jump back to 200 and Left back by the same 20 units, then confirming, deletes
		// their keys.
		Play("click ConfigureControlsButton", "drag JumpButton -40 0", "drag LeftButton 20 -20", "click ConfirmButton");
		Assert.False(SaveData.HasKey("JumpButtonSavedPosition") || SaveData.HasKey("LeftArrowButtonSavedPosition"));
	}

	[Fact]
	public void AdInterval_CountsAtMostEveryFiveSeconds()
	{
		// The boss's five hits lead to World2_1. The ad time is counted after 3 s.
		Play("load BossLevel_1");
		for (int hit = 0; hit < 5; hit++)
		{
			Play("send Boss MsgGetHitByPlayer 10");
		}
		Play("wait 3.2");
		float first = LastAdTime();
		Assert.True(Printed("Scene loaded: World2_1") && first > 3f);

		// The quit at about 7.4 s is within 5 s of the first ad, so the time does not change.
		Play("wait 4", "press Escape", "click QuitButton", "wait 0.2");
		Assert.Equal(first, LastAdTime());
		// The quit at about 8.4 s is more than 5 s after the first ad, so it is counted between
		// first + 5 and first + 6.
		Play("wait 1", "load World1_1", "press Escape", "click QuitButton", "wait 0.2");
		Assert.InRange(LastAdTime(), first + 5f, first + 6f);
	}

	[Fact]
	public void AdOnBossRetry_OnlyFromThirdLoadInARow()
	{
		// Each pass loses all three lives, and the 0.2 s wait lets the reload finish.
		float before = LastAdTime();
		Play("load BossLevel_1");
		for (int load = 1; load <= 3; load++)
		{
			// No ad is counted after the first load or the first two reloads. Only the third
			// reload counts one.
			Assert.Equal(before, LastAdTime());
			Play("send GameManager DecreaseLifeCount", "send GameManager DecreaseLifeCount", "send GameManager DecreaseLifeCount", "wait 0.2");
		}
		Assert.NotEqual(before, LastAdTime());
	}

	[Fact]
	public void FailedAdLoads_RetriedAtMostTwice()
	{
		// With five failing loads queued, only the first request and two retries are made.
		NextRun(failingLoads: 5);
		Assert.Equal(3, InterstitialAd.loadRequests);
		Assert.Equal(3, Engine.Output.FindAll(line => line == "Ad failed to load").Count);
		Assert.False(Printed("Ad loaded"));
	}

	[Fact]
	public void AdFree_RemovesAdButtonItsNavigationAndTheAdManager()
	{
		// While the ad button exists, it is the right-hand neighbor of the achievements button.
		Assert.Same(Get<Button>("RemoveAdButton"), Get<Button>("AchievementsButton").navigation.selectOnRight);
		SaveData.SetBool("HasUnlockedADFreeMode", true, true);
		// In ad-free mode, the next run has no ad manager and makes no load requests. The button
		// is removed along with the navigation link to it.
		NextRun();
		Assert.True(Object.FindObjectOfType<GlobalAdManager>() == null);
		Assert.Equal(0, InterstitialAd.loadRequests);
		Assert.True(GameObject.Find("RemoveAdButton") == null);
		Assert.Null(Get<Button>("AchievementsButton").navigation.selectOnRight);
	}
}
