// The rules, branches and error paths the level jobs rest on: GuiManager's guards, achievement
// thresholds, stopwatches and best time, the next-scene rule, lives, the card hint and the time-out.
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact starts from the fresh world GameTest builds, so saved keys set at the top of a fact
/// exist only for that fact.
/// </summary>
public class LevelRuleTests : LevelTest
{
	[Fact]
	public void Guards_WhileRunning_RestartQuitNextResumeAndExitSetupChangeNothing()
	{
		// Every GuiManager command is sent while the level runs. All of them must be ignored: the
		// state stays Running, World1_1 is loaded only once, and no button sound is printed.
		Play("load World1_1", "send GuiManager RestartGame", "send GuiManager QuitGame", "send GuiManager LoadNextLevel",
			"send GuiManager ResumeGame", "send GuiManager ExitConfigureButtons", "send GuiManager EnterConfigureButtons", "wait 0.1");
		Assert.Equal(GuiManager.GuiState.Running, Gui.guiState);
		Assert.Equal("World1_1", Scene);
		Assert.Equal(1, Count("Scene loaded: World1_1"));
		Assert.False(Printed("Sound: button"));
	}

	[Fact]
	public void Guards_AfterTheLevelEnded_NoPauseAndNoShortcutsBeforeTheButtons()
	{
		// EndOfLevel is sent twice, but its sound must play only once. In the 3 seconds that
		// follow, the pause click, focus loss, Escape and the three action keys must not pause the
		// game (timeScale stays 1 and the pause menu stays hidden) and must not reload the level.
		Play("load World1_1", "send GameManager EndOfLevel", "send GameManager EndOfLevel", "click PauseButton", "focus false", "press Escape",
			"press Jump", "press Fire", "press SpellAttack", "wait 3");
		Assert.Equal(GuiManager.GuiState.Ending, Gui.guiState);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0f, Alpha("PauseMenu"));
		Assert.Equal(1, Count("Scene loaded: World1_1"));
		Assert.Equal(1, Count("Sound: sfxEndOfLevel"));

		// After the 3-second wait, SpellAttack does act as a shortcut and reloads World1_1,
		// raising the load count from 1 to 2. The earlier guard therefore ends once the buttons
		// are offered.
		Play("press SpellAttack");
		Assert.Equal(2, Count("Scene loaded: World1_1"));
	}

	[Fact]
	public void Achievements_PercentageCountsToItsThresholdOnceAndBoolIsReportedOnce()
	{
		// The chest count starts at 8 and each level adds one chest. Level 1 brings it to 9 with
		// the bool unset, level 2 brings it to 10 and sets the bool, and level 3 leaves it at 10,
		// so the count stops at its threshold.
		SaveData.SetInt("ACHIEVEMENT_ID_FIND_ALL_CHESTS_ACT_1_Count", 8);
		for (int level = 1; level <= 3; level++)
		{
			Play("load World1_" + level, "send GameManager FoundChest", "send GameManager EndOfLevel");
			Assert.Equal(level >= 2, SaveData.GetBool("ACHIEVEMENT_ID_FIND_ALL_CHESTS_ACT_1_HasComplete"));
		}
		Assert.Equal(10, SaveData.GetInt("ACHIEVEMENT_ID_FIND_ALL_CHESTS_ACT_1_Count"));
		// Only two steps are reported, for 9 and 10, even though a third chest was found after the
		// threshold.
		Assert.Equal(2, PlayGamesPlatform.Instance.steps["ACHIEVEMENT_ID_FIND_ALL_CHESTS_ACT_1"]);
		// No enemy is killed in any of the three levels, yet the 100% progress line appears once:
		// a bool achievement is reported only the first time it is earned.
		Assert.True(SaveData.GetBool("ACHIEVEMENT_ID_BEAT_LEVEL_WITHOUT_KILLING_HasComplete"));
		Assert.Equal(1, Count("Achievement progress: ACHIEVEMENT_ID_BEAT_LEVEL_WITHOUT_KILLING 100%"));
	}

	[Fact]
	public void Achievements_KillOrBreakInTheLevelWithholdsTheCleanLevelOnes()
	{
		// A 30-point hit on the enemy and a 10-point hit on the box in the same level are each
		// enough to withhold the matching clean-level achievement.
		Play("load World1_1", "send Enemy MsgGetHitByPlayer 30", "send Box MsgGetHitByPlayer 10", "send GameManager EndOfLevel");
		Assert.False(SaveData.GetBool("ACHIEVEMENT_ID_BEAT_LEVEL_WITHOUT_KILLING_HasComplete"));
		Assert.False(SaveData.GetBool("ACHIEVEMENT_ID_BEAT_LEVEL_WITHOUT_BREAKING_HasComplete"));
	}

	[Fact]
	public void Achievements_Level30CountsOnlyUnderTwoMinutes()
	{
		// The two runs straddle the 120-second limit. The slow run must come first, because once
		// the bool is set it would hide a failing check on the fast run.
		Play("load World3_10", "wait 120.5", "send GameManager EndOfLevel");
		Assert.False(SaveData.GetBool("ACHIEVEMENT_ID_BEAT_LEVEL_30_UNDER_TWO_MINUTES_HasComplete"));
		Play("load World3_10", "wait 119.5", "send GameManager EndOfLevel");
		Assert.True(SaveData.GetBool("ACHIEVEMENT_ID_BEAT_LEVEL_30_UNDER_TWO_MINUTES_HasComplete"));
	}

	[Fact]
	public void Stopwatches_EarnedByThresholdSavedOnlyTrueAndBestTimeKept()
	{
		// Jump starts the clock, and all three sacks are hit at about 20 s. This earns the first
		// two stopwatches but not the third, counts one challenge level and sets the
		// under-40-seconds achievement.
		Play("load TimeLevel_1", "press Jump", "wait 20", "send Sack_1 MsgGetHitByPlayer 10", "send Sack_2 MsgGetHitByPlayer 10",
			"send Sack_3 MsgGetHitByPlayer 10");
		// The first, faster time is kept so the slower second run can be compared against it.
		float best = Clock.currentTime;
		Assert.Equal(new[] { true, true, false }, Clock.achievedStopWatch);
		Assert.Equal(1, SaveData.GetInt("ACHIEVEMENT_ID_COMPLETE_ALL_CHALLENGE_LEVELS_Count"));
		Assert.True(SaveData.GetBool("ACHIEVEMENT_ID_BEAT_CHALLENGE_UNDER_40_SECONDS_HasComplete"));

		// The second run, at about 40 s, earns only the first stopwatch.
		Play("load TimeLevel_1", "press Jump", "wait 40", "send Sack_1 MsgGetHitByPlayer 10", "send Sack_2 MsgGetHitByPlayer 10",
			"send Sack_3 MsgGetHitByPlayer 10");
		Assert.Equal(new[] { true, false, false }, Clock.achievedStopWatch);
		// The best time and its saved copy both stay at the first run's value, because the slower
		// time does not replace it.
		Assert.Equal(best, Clock.bestTime);
		Assert.Equal(best, SaveData.GetFloat("TimeLevel_1_BestTime"));
		// Stopwatch 1 stays saved as true even though the second run missed it, so a false result
		// never overwrites a saved true.
		Assert.True(SaveData.GetBool("TimeLevel_1Achieved_1_StopwatchCount"));
		Assert.False(SaveData.GetBool("TimeLevel_1Achieved_2_StopwatchCount"));
		// Completing the same challenge level again leaves its count at 1.
		Assert.Equal(1, SaveData.GetInt("ACHIEVEMENT_ID_COMPLETE_ALL_CHALLENGE_LEVELS_Count"));
	}

	[Fact]
	public void Challenge_TimeOutShowsItsPanelAndLaterSacksDoNotCount()
	{
		// At 59.5 s the time-out panel is still hidden.
		Play("load TimeLevel_1", "press Jump", "wait 59.5");
		Assert.Equal(0f, Alpha("TimeOutPanel"));
		// After 61 s in total, the clock reads 0 and the panel is shown. The sack hit that follows
		// leaves the counter at 3 and does not end the game.
		Play("wait 1.5", "send Sack_1 MsgGetHitByPlayer 10");
		Assert.Equal(0f, Clock.timeCounter);
		Assert.Equal(1f, Alpha("TimeOutPanel"));
		Assert.Equal("3", Label("SackText"));
		Assert.False(Game.isGameOver);
	}

	[Fact]
	public void NextScene_LastLevelToBossLastBossToTheEndAndChallengeByVillagerTarget()
	{
		// World2_10's next button leads to BossLevel_2 and saves that boss as unlocked.
		Play("load World2_10", "send GameManager EndOfLevel", "wait 4", "click NextLevelButton");
		Assert.Equal("BossLevel_2", Scene);
		Assert.True(SaveData.GetBool("BossLevel_2"));

		// The source is captured before BossLevel_3 loads, and the later volume check reads this
		// same source.
		AudioSource music = Object.FindObjectOfType<PlayMainTheme>().GetComponent<AudioSource>();
		Play("load BossLevel_3");
		// Five 10-point hits defeat the boss. L6 shows one hit leaving the bar at 0.8, so five
		// hits bring it to 0.
		for (int hit = 0; hit < 5; hit++)
		{
			Play("send Boss MsgGetHitByPlayer 10");
		}
		// At 2.5 s after the defeat the music is fading, with a volume between 0.01 and 0.5. One
		// second later the scene is TheEnd, which is never saved as an unlocked key.
		Play("wait 2.5");
		Assert.InRange(music.volume, 0.01f, 0.5f);
		Play("wait 1");
		Assert.Equal("TheEnd", Scene);
		Assert.True(SaveData.GetBool("ACHIEVEMENT_ID_BEAT_BORZANDAR_HasComplete"));
		Assert.False(SaveData.HasKey("TheEnd"));

		// A villager in each of the ten world-1 levels lets TimeLevel_1 lead to TimeLevel_2. From
		// TimeLevel_2, with nothing more found, the next step is MainMenu.
		for (int level = 1; level <= 10; level++)
		{
			SaveData.SetBool("Found_World1_Level_" + level + "_Villager_0", true);
		}
		Play("load TimeLevel_1", "send GameManager EndOfLevel", "wait 3", "press Jump");
		Assert.Equal("TimeLevel_2", Scene);
		Play("send GameManager EndOfLevel", "wait 3", "press Jump");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void Lives_ExtraOneTimeLifeSpentOnceThenTheLevelResets()
	{
		// With the extra life saved, IncreaseLifeCount cannot raise the count above 3.
		SaveData.SetBool("ExtraOneTimeLife", true);
		Play("load World1_1", "send GameManager IncreaseLifeCount");
		Assert.Equal(3, Game.lifeCount);
		// Three losses end at 1 life, so one of them was absorbed by the extra life, whose icon is
		// then hidden. The level has still not reloaded at this point.
		Play("send GameManager DecreaseLifeCount", "send GameManager DecreaseLifeCount", "send GameManager DecreaseLifeCount");
		Assert.Equal(1, Game.lifeCount);
		Assert.False(Shown("ExtraLife"));
		Assert.True(Shown("Life_1") && !Shown("Life_2"));
		Assert.Equal(1, Count("Scene loaded: World1_1"));

		// Losing the last life reloads the level and restores 3 lives.
		Play("send GameManager DecreaseLifeCount");
		Assert.Equal(2, Count("Scene loaded: World1_1"));
		Assert.Equal(3, Game.lifeCount);
	}

	[Fact]
	public void CardHint_ShownOnceBeforeTheScoreWhenRichWithoutCards()
	{
		// The player holds 1450 + 100 = 1550 gold and no card. At 1.5 s after the level ends, the
		// card hint is shown in place of the score.
		SaveData.SetInt("SavedGoldCount", 1450);
		Play("load World1_1", "send GameManager CollectGold 100", "send GameManager EndOfLevel", "wait 1.5");
		Assert.Equal(1f, Alpha("CardHintPanel"));
		Assert.Equal(0f, Alpha("ScorePanel"));
		// Escape dismisses the hint, which also stops blocking raycasts, and the score panel
		// follows.
		Play("press Escape", "wait 1.5");
		Assert.Equal(1f, Alpha("ScorePanel"));
		Assert.False(Commands.FindObject("CardHintPanel").GetComponent<CanvasGroup>().blocksRaycasts);

		// The hint is shown only once: the next level goes straight to the score.
		Play("load World1_2", "send GameManager EndOfLevel", "wait 1.5");
		Assert.Equal(0f, Alpha("CardHintPanel"));
		Assert.Equal(1f, Alpha("ScorePanel"));
	}

	[Fact]
	public void LevelObjects_TrapGroundReturnsOrCrumblesAndEnemyBarShrinksThenHides()
	{
		// A 10-point hit leaves the enemy bar at 2/3, which fits the 30-point hit that kills it in
		// the other facts.
		Play("load World1_1", "send TrapGround ControllerEnter2D Player", "send CrumblingGround ControllerEnter2D Player",
			"send Enemy MsgGetHitByPlayer 10", "wait 0.3");
		SpriteRenderer bar = Commands.FindObject("EnemyRedBar").GetComponent<SpriteRenderer>();
		Assert.True(bar.enabled);
		Assert.Equal(2f / 3f, bar.transform.localScale.x, 3);
		// At 0.8 s the trap ground's collider is off and the crumbling ground has been destroyed,
		// which makes FindObject return null.
		Play("wait 0.5");
		Assert.False(Commands.FindObject("TrapGround").GetComponent<BoxCollider2D>().enabled);
		Assert.Null(Commands.FindObject("CrumblingGround"));
		// At 2.8 s the trap ground is solid again and the enemy bar is hidden.
		Play("wait 2");
		Assert.True(Commands.FindObject("TrapGround").GetComponent<BoxCollider2D>().enabled);
		Assert.False(bar.enabled);
	}
}
