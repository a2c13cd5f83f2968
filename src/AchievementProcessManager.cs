/*
 * Tracks gameplay events across scenes and turns them into achievement progress that is stored
 * through SaveData and reported through Unity's Social API and Google Play Games. One persistent
 * instance builds the achievement table in Awake. It then attaches and detaches gameplay event
 * handlers as scenes load and unload, so each level type only gets its own handlers. End-of-level
 * and level-exit events go through SetAchievementState, which writes progress locally before
 * ReportAchievment sends it upstream for a signed-in user. After authentication, server
 * achievements are loaded and compared with local data, so that missing increments and unlocks are
 * sent again.
 */
using UnityEngine; 
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;

/// <summary>
/// Runs as a singleton that survives scene loads; all scene-specific wiring happens in SceneLoaded
/// and SceneUnloaded.
/// </summary>
public class AchievementProcessManager : MonoBehaviour 
{
    #region Constants
    const string mainMenuSceneName = "MainMenu";
    const string startupSceneName = "StartUp";
    const string introSceneName = "Intro";
    const string theEndSceneName = "TheEnd";
    /// <summary>
    /// These prefixes are matched with Contains, not StartsWith, so any scene whose name includes
    /// "World" anywhere is treated as an adventure level.
    /// </summary>
    const string adventureLevelScenePrefix = "World";
    const string timeLevelScenePrefix = "Time";
    const string bossLevelScenePrefix = "Boss";     

    /// <summary>
    /// Seconds to wait after an authentication event before the server achievement list is loaded
    /// and synced.
    /// </summary>
    const float waitTimeBeforeSyncAchievements = 2;
    #endregion

    #region Private Variables
    /// <summary>
    /// Maps an internal key to its platform id, type and threshold, and is filled once in
    /// CreateAchievements. Every lookup below uses a literal or built-up key, so renaming an entry
    /// here means changing those lookups too, or they throw KeyNotFoundException.
    /// </summary>
    private Dictionary<string, AchievementData> _achievement = new Dictionary<string, AchievementData>();
    /// <summary>
    /// Updated on every unload, so that arriving at the main menu straight from the startup scene
    /// can skip the menu-load comparison.
    /// </summary>
    private string _previousSceneName = string.Empty;

    /// <summary>
    /// When false, Awake destroys the debug UI and every debug branch is skipped, so the three Text
    /// fields may stay unassigned.
    /// </summary>
    private bool _useDebugTexts = false;

    /// <summary>
    /// Running totals, seeded from the stored counts when a level loads; the startup snapshots
    /// below fix this level's starting point.
    /// </summary>
    private int _killedEnemyCount;
    private int _destroyedBoxCount;
    /// <summary>
    /// Subtracting a snapshot from its running total gives the level's delta. Example: 120 stored
    /// kills at load and 5 kills in the level gives 125 - 120 = 5.
    /// </summary>
    private int _startUpKilledEnemyCount;
    private int _startUpDestroyedBoxesCount;

    /// <summary>
    /// Reset to zero on every level load and added to the act total in FindAllChests and
    /// SaveAllVillagers at the end of the level.
    /// </summary>
    private int _foundedChestCountInThisLevel;
    private int _savedVillagerCountInThisLevel;

    /// <summary>
    /// Seeded from stored counts on a time level load and incremented alongside the stored
    /// achievement counts.
    /// </summary>
    private int _completedChallengeLevels;
    private int _challengeLevelsCountWith3Stars;
    /// <summary>
    /// True when all three stars were already earned before this run, so finishing the level again
    /// does not add a second three-star count.
    /// </summary>
    private bool _got3StarsInThisChallengeLevel;
    #endregion

    #region Public Variables
    public Text debugText;
    public Text currentAchievementText;
    public Text fixedAchievementText;
    #endregion

    #region Unity Callbacks
    private void Awake()
    {
        // A second copy, which appears when a scene holding this object loads again, destroys
        // itself before subscribing to anything.
        AchievementProcessManager[] achievementProcessManagers = FindObjectsOfType<AchievementProcessManager>();
   
        if(achievementProcessManagers.Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        // Unity only keeps root objects across loads with DontDestroyOnLoad, so the object is
        // detached from its parent first.
        transform.SetParent(null);
        DontDestroyOnLoad(gameObject);

        // Requires a child named "Root"; without it, Find returns null and reading gameObject
        // throws.
        GameObject debugPart = transform.Find("Root").gameObject;

        if(!_useDebugTexts)
        {
            Destroy(debugPart);
        }
        else
        {
            debugPart.SetActive(true);
        }

        // The order matters: the table must exist before the save fix-up and the debug listing
        // read entries from it.
        CreateAchievements();
        FixPreviousVersionAchievementSaveData();
        DebugLocalAchievementData();
    }

    private void OnEnable()
    {
        // The scene events drive all other subscriptions. Both authentication sources start the
        // same delayed sync.
        SceneManager.sceneLoaded += SceneLoaded;
        SceneManager.sceneUnloaded += SceneUnloaded;

        SocialPlatformsAuthenticationManager.OnAuthenticateToSocialPlatforms += AuthenticatedToSocialPlatforms;
        MainMenuManager.OnAuthenticateToSocialPlatforms += AuthenticatedToSocialPlatforms;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneLoaded;
        SceneManager.sceneUnloaded -= SceneUnloaded;

        SocialPlatformsAuthenticationManager.OnAuthenticateToSocialPlatforms -= AuthenticatedToSocialPlatforms;
        MainMenuManager.OnAuthenticateToSocialPlatforms -= AuthenticatedToSocialPlatforms;
    }
    #endregion

    #region Main Private Methods
    /// <summary>
    /// The third argument is the threshold. For percentage achievements it is the count that
    /// completes them. For the two timed Bool entries it is a limit in seconds, read by
    /// BeatLevel30UnderTime and SetChallengeLevelAchievement, and it is 0 for the other Bool
    /// entries. A duplicate key makes Add throw ArgumentException.
    /// </summary>
    private void CreateAchievements()
    {
        _achievement.Add("BeatBeeThor", new AchievementData(
            "ACHIEVEMENT_ID_BEAT_BEE_THOR", AchievementData.AchievementType.Bool, 0));

        _achievement.Add("BeatGomoku", new AchievementData(
            "ACHIEVEMENT_ID_BEAT_GOMOKU", AchievementData.AchievementType.Bool, 0));

        _achievement.Add("BeatBorzandar", new AchievementData(
            "ACHIEVEMENT_ID_BEAT_BORZANDAR", AchievementData.AchievementType.Bool, 0));

        _achievement.Add("BeatALevelWithoutKillingAnEnemy", new AchievementData(
            "ACHIEVEMENT_ID_BEAT_LEVEL_WITHOUT_KILLING", AchievementData.AchievementType.Bool, 0));

        _achievement.Add("BeatALevelWithoutBreakAnything", new AchievementData(
             "ACHIEVEMENT_ID_BEAT_LEVEL_WITHOUT_BREAKING", AchievementData.AchievementType.Bool, 0));

        _achievement.Add("BeatLevel30UnderTwoMinutes", new AchievementData(
            "ACHIEVEMENT_ID_BEAT_LEVEL_30_UNDER_TWO_MINUTES", AchievementData.AchievementType.Bool, 120));

        // The act number is appended to these keys by string concatenation in the save fix-up and
        // looked up by literal elsewhere, so the suffixes 1 to 3 must stay.
        _achievement.Add("SaveAllVillagersInAct1", new AchievementData(
            "ACHIEVEMENT_ID_SAVE_ALL_VILLAGERS_ACT_1", AchievementData.AchievementType.Percentage, 30));

        _achievement.Add("SaveAllVillagersInAct2", new AchievementData(
            "ACHIEVEMENT_ID_SAVE_ALL_VILLAGERS_ACT_2", AchievementData.AchievementType.Percentage, 30));

        _achievement.Add("SaveAllVillagersInAct3", new AchievementData(
            "ACHIEVEMENT_ID_SAVE_ALL_VILLAGERS_ACT_3", AchievementData.AchievementType.Percentage, 30));

        _achievement.Add("FindAllChestInAct1", new AchievementData(
            "ACHIEVEMENT_ID_FIND_ALL_CHESTS_ACT_1", AchievementData.AchievementType.Percentage, 10));

        _achievement.Add("FindAllChestInAct2", new AchievementData(
            "ACHIEVEMENT_ID_FIND_ALL_CHESTS_ACT_2", AchievementData.AchievementType.Percentage, 10));

        _achievement.Add("FindAllChestInAct3", new AchievementData(
            "ACHIEVEMENT_ID_FIND_ALL_CHESTS_ACT_3", AchievementData.AchievementType.Percentage, 10));

        _achievement.Add("KillEnemies", new AchievementData(
            "ACHIEVEMENT_ID_KILL_ENEMIES", AchievementData.AchievementType.Percentage, 500));

        _achievement.Add("BreakBoxesAndVases", new AchievementData(
            "ACHIEVEMENT_ID_BREAK_BOXES_AND_VASES", AchievementData.AchievementType.Percentage, 1000));

        _achievement.Add("BeatAnyChallengeLevelUnder40Seconds", new AchievementData(
            "ACHIEVEMENT_ID_BEAT_CHALLENGE_UNDER_40_SECONDS", AchievementData.AchievementType.Bool, 40));

        _achievement.Add("CompleteAllChallengeLevels", new AchievementData(
            "ACHIEVEMENT_ID_COMPLETE_ALL_CHALLENGE_LEVELS", AchievementData.AchievementType.Percentage, 9));

        _achievement.Add("Get3StarsOnAllChallengeLevels", new AchievementData(
            "ACHIEVEMENT_ID_THREE_STARS_ALL_CHALLENGE_LEVELS", AchievementData.AchievementType.Percentage, 9));

        _achievement.Add("GetAllCards", new AchievementData(
            "ACHIEVEMENT_ID_GET_ALL_CARDS", AchievementData.AchievementType.Percentage, 10));

        _achievement.Add("ReadInfo", new AchievementData(
            "ACHIEVEMENT_ID_READ_INFO", AchievementData.AchievementType.Bool, 0));
    }

    private void FixPreviousVersionAchievementSaveData()
    {
        // The whole rebuild runs only when the application version string equals this one release;
        // every other version returns at once.
        if(Application.version != "1.0.11")
        {
            return;
        }

        if(_useDebugTexts)
        {
            fixedAchievementText.text = string.Empty;
        }

        // Sets the boss completion flags when these level save flags are present. The third
        // SetBool argument is false here, while the count writes below pass true.
        if(SaveData.GetBool("World2_1"))
        {
            SaveData.SetBool(_achievement["BeatBeeThor"].hasCompleteSaveLocation, true, false);
        }

        if (SaveData.GetBool("World3_1"))
        {
            SaveData.SetBool(_achievement["BeatGomoku"].hasCompleteSaveLocation, true, false);
        }
        
        // Tallies three villager slots in each of ten levels per act, up to 30, which matches the
        // threshold of the act's villager achievement.
        for (int w = 1; w < 4; w++)
        {
            int savedVillagerCount = 0;

            for (int l = 1; l < 11; l++)
            {
                if (SaveData.GetBool("Found_World" + w + "_Level_" + l + "_Villager_" + 0))
                {
                    savedVillagerCount++;
                }

                if (SaveData.GetBool("Found_World" + w + "_Level_" + l + "_Villager_" + 1))
                {
                    savedVillagerCount++;
                }

                if (SaveData.GetBool("Found_World" + w + "_Level_" + l + "_Villager_" + 2))
                {
                    savedVillagerCount++;
                }
            }

            string savedVillagerCountKey = "SaveAllVillagersInAct" + w;
            // This overwrites the stored count with the recount instead of adding to it, so
            // running it again gives the same result.
            SaveData.SetInt(_achievement[savedVillagerCountKey].countSaveLocation, savedVillagerCount, true);

            if (_useDebugTexts)
            {
                fixedAchievementText.text += savedVillagerCountKey + "   " + savedVillagerCount + "\n" ;
            }           
        }

        for (int w = 1; w < 4; w++)
        {
            int savedChestCount = 0;

            // Tallies one chest flag per level, up to ten per act, which matches the chest
            // threshold.
            for (int l = 1; l < 11; l++)
            {
                if (SaveData.GetBool("FoundChest_World" + w + "_" + l))
                {
                    savedChestCount++;
                }
            }

            string savedChestCountKey = "FindAllChestInAct" + w;
            SaveData.SetInt(_achievement[savedChestCountKey].countSaveLocation, savedChestCount, true);

            if (_useDebugTexts)
            {
                fixedAchievementText.text += savedChestCountKey + "   " + savedChestCount + "\n";
            }
        }

        int currentCardCount = SaveData.GetInt("CurrentCardCount", 0);
        int counterCardCount = 0;

        for (int c = 0; c < 10; c++)
        {
            if (SaveData.GetBool("Card_" + c + "_Acquired"))
            {
                counterCardCount++;
            }
        }

        // Keeps the larger of the stored card counter and the tally of acquired-card flags.
        // Example: counter 6 and eight flags set gives 8.
        int savedCardCount = currentCardCount;

        if(counterCardCount > currentCardCount)
        {
            savedCardCount = counterCardCount;
        }

        SaveData.SetInt(_achievement["GetAllCards"].countSaveLocation, savedCardCount, true);

        if (_useDebugTexts)
        {
            fixedAchievementText.text += "GetAllCards   " + savedCardCount;
        }
    }

    /// <summary>
    /// Copies the dictionary into two parallel lists so that one index reaches both the key, used
    /// for debug text, and the data. Each server entry is then matched to local data by platform
    /// id. With doSync false, the method only fills the debug text.
    /// </summary>
    private void SyncAchievementData(IAchievement[] allAchievements, bool doSync)
    {
        if (_useDebugTexts)
        {
            debugText.text = string.Empty;
        }

        List<AchievementData> achievements = new List<AchievementData>();
        List<string> achievementKeyStrings = new List<string>();

        foreach (KeyValuePair<string, AchievementData> localAchievementData in _achievement)
        {
            achievements.Add(localAchievementData.Value);
            achievementKeyStrings.Add(localAchievementData.Key);
        }

        // For All Achievements
        for (int achievementIndex = 0; achievementIndex < allAchievements.Length; achievementIndex++)
        {
            //For Local Achievement Data
            for (int localAchievementIndex = 0; localAchievementIndex < achievements.Count; localAchievementIndex++)
            {
                // If local and server achievements have the same ID
                if (achievements[localAchievementIndex].id == allAchievements[achievementIndex].id)
                {
                    if (_useDebugTexts)
                    {
                        debugText.text += achievementKeyStrings[localAchievementIndex] + "---Server : " +
                            allAchievements[achievementIndex].percentCompleted;

                        debugText.text += "---Saved  :  " + achievements[localAchievementIndex].percentage;
                    }

                    if (doSync)
                    {
                        // Only percentage achievements whose local percentage is ahead of the
                        // server by more than 0.001 get an increment. Matching or lower local
                        // progress is left alone.
                        if (achievements[localAchievementIndex].type == AchievementData.AchievementType.Percentage &&
                            (achievements[localAchievementIndex].percentage - allAchievements[achievementIndex].percentCompleted) > 0.001d)
                        {
                            // Turns the server percentage back into a count. Example: threshold
                            // 500 and server 40% gives 200; a local count of 230 then yields an
                            // increment of 30.
                            double serverCount = achievements[localAchievementIndex].threshold * allAchievements[achievementIndex].percentCompleted / 100.0f;
                            int serverCountInt = Mathf.RoundToInt((float)serverCount);

                            int syncIncrement = achievements[localAchievementIndex].count - serverCountInt;

                            // ReportAchievment sends nothing when the increment is zero or
                            // negative, or when the user is not signed in.
                            ReportAchievment(achievements[localAchievementIndex], syncIncrement);

                            if (_useDebugTexts)
                            {
                                debugText.text += "---Server Increment : " + serverCountInt;
                                debugText.text += "Difference Increment : " + syncIncrement;
                            }
                        }

                        // Covers achievements that are complete locally but whose unlock never
                        // reached the server.
                        if (achievements[localAchievementIndex].completed && allAchievements[achievementIndex].completed == false)
                        {
                            UnlockAchievement(achievements[localAchievementIndex]);

                            if (_useDebugTexts)
                            {
                                debugText.text += "   Unlocked Achievement";
                            }
                        }
                    }

                    if (_useDebugTexts)
                    {
                        debugText.text += "\n";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skips achievements that are already completed, so finished ones stop changing. Example:
    /// chests at 8 of 10 with an increment of 2 saves 10, sets the complete flag and reports 2.
    /// Local state is always written before the report, so an offline player keeps progress for a
    /// later sync.
    /// </summary>
    private void SetAchievementState(AchievementData achievement, int increment = 0)
    {
        if (achievement.type == AchievementData.AchievementType.Bool)
        {
            if (achievement.completed == false)
            {
                SaveData.SetBool(achievement.hasCompleteSaveLocation, true, true);
                ReportAchievment(achievement);
            }
        }

        if (achievement.type == AchievementData.AchievementType.Percentage)
        {
            if (achievement.completed == false)
            {
                int totalIncrement = achievement.count + increment;

                SaveData.SetInt(achievement.countSaveLocation, totalIncrement, true);

                if (totalIncrement >= achievement.threshold)
                {
                    SaveData.SetBool(achievement.hasCompleteSaveLocation, true, true);
                }

                // A percentage call with an increment of 0 saves but reports nothing, because
                // ReportAchievment needs a positive increment.
                ReportAchievment(achievement, increment);
            }
        }
    }

    private void ReportAchievment(AchievementData achievement, int increment = 0)
    {
        // When the user is signed out nothing is sent. The local save is what the later sync works
        // from.
        if (Social.localUser.authenticated)
        {
            if (achievement.type == AchievementData.AchievementType.Bool)
            {
                UnlockAchievement(achievement);
            }

            if (achievement.type == AchievementData.AchievementType.Percentage)
            {
                if (increment > 0)
                {
                    IncrementAchievement(achievement, increment);
                }
            }
        }
    }

    /// <summary>
    /// Uses the Play Games incremental API. When the increment succeeds and local data already
    /// counts as complete, it also sends an explicit unlock.
    /// </summary>
    private void IncrementAchievement(AchievementData achievement, int increment)
    {
        PlayGamesPlatform.Instance.IncrementAchievement(achievement.id, increment, (bool success) =>
        {
            if (success)
            {
                if (achievement.percentage >= 100 || achievement.completed)
                {
                    UnlockAchievement(achievement);
                }
            }
        });
    }

    /// <summary>
    /// Reporting 100 percent progress unlocks the achievement. The callback ignores the result, so
    /// a failed unlock is only retried by a later sync.
    /// </summary>
    private void UnlockAchievement(AchievementData achievement)
    {
        Social.ReportProgress(achievement.id, 100.0f, (bool sucsess) =>
        {

        });
    }

    /// <summary>
    /// Runs on every way of leaving a level and applies the level's deltas. Example: a snapshot of
    /// 120 kills and a total of 126 reports 6.
    /// </summary>
    private void SaveAchievementCounts()
    {
        SetAchievementState(_achievement["BreakBoxesAndVases"], _destroyedBoxCount - _startUpDestroyedBoxesCount);
        SetAchievementState(_achievement["KillEnemies"], _killedEnemyCount - _startUpKilledEnemyCount);
    }

    private void BeatALevelWithoutKillingAnEnemy()
    {
        // Time and boss levels are excluded. Equal totals mean no kill happened since this level
        // loaded.
        if (GameManager.Instance.levelPrefixName != "TimeLevel" && GameManager.Instance.levelPrefixName != "BossLevel" &&
            _killedEnemyCount == _startUpKilledEnemyCount)
        {
            SetAchievementState(_achievement["BeatALevelWithoutKillingAnEnemy"]);
        }
    }

    private void BeatALevelWithoutBreakAnything()
    {
        if (GameManager.Instance.levelPrefixName != "TimeLevel" && GameManager.Instance.levelPrefixName != "BossLevel" &&
            _destroyedBoxCount == _startUpDestroyedBoxesCount)
        {
            SetAchievementState(_achievement["BeatALevelWithoutBreakAnything"]);
        }
    }

    private void FindAllChests()
    {
        // Only the three world prefixes map to an act; any other prefix adds nothing.
        switch (GameManager.Instance.levelPrefixName)
        {
            case "World1":
                SetAchievementState(_achievement["FindAllChestInAct1"], _foundedChestCountInThisLevel);
                break;
            case "World2":
                SetAchievementState(_achievement["FindAllChestInAct2"], _foundedChestCountInThisLevel);
                break;
            case "World3":
                SetAchievementState(_achievement["FindAllChestInAct3"], _foundedChestCountInThisLevel);
                break;
        }
    }

    private void SaveAllVillagers()
    {
        switch (GameManager.Instance.levelPrefixName)
        {
            case "World1":
                SetAchievementState(_achievement["SaveAllVillagersInAct1"], _savedVillagerCountInThisLevel);
                break;
            case "World2":
                SetAchievementState(_achievement["SaveAllVillagersInAct2"], _savedVillagerCountInThisLevel);
                break;
            case "World3":
                SetAchievementState(_achievement["SaveAllVillagersInAct3"], _savedVillagerCountInThisLevel);
                break;
        }
    }

    private void BeatLevel30UnderTime()
    {
        // Only the tenth level of the third world qualifies, and its duration must be below the
        // threshold of 120.
        if (GameManager.Instance.levelPrefixName == "World3" && GameManager.Instance.levelID == 10 &&
            GameManager.Instance.levelDuration < _achievement["BeatLevel30UnderTwoMinutes"].threshold)
        {
            SetAchievementState(_achievement["BeatLevel30UnderTwoMinutes"]);
        }
    }

    private void SetChallengeLevelAchievement()
    {
        // The per-level completed flag makes sure replaying a finished time level does not add to
        // the completion count again.
        if (SaveData.GetBool(GameManager.Instance.levelName + "_Completed") == false)
        {
            SaveData.SetBool(GameManager.Instance.levelName + "_Completed", true, false);
            _completedChallengeLevels++;

            SetAchievementState(_achievement["CompleteAllChallengeLevels"], 1);
        }

        if (_got3StarsInThisChallengeLevel == false)
        {
            int starCount = 0;

            // Counts the three stopwatch star flags for this level. A full set counts only if the
            // level did not already have all three when it loaded.
            for (int starIndex = 0; starIndex < 3; starIndex++)
            {
                if (SaveData.GetBool(GameManager.Instance.levelName + "Achieved_" + starIndex + "_StopwatchCount"))
                {
                    starCount++;
                }
            }

            if (starCount == 3)
            {
                _challengeLevelsCountWith3Stars++;
                SetAchievementState(_achievement["Get3StarsOnAllChallengeLevels"], 1);
            }
        }

        // Any completion with the current timer below the threshold of 40 unlocks the achievement,
        // whether the level was played before or not.
        if (TimeLevelManager.Instance.currentTime < _achievement["BeatAnyChallengeLevelUnder40Seconds"].threshold)
        {
            SetAchievementState(_achievement["BeatAnyChallengeLevelUnder40Seconds"]);
        }
    }
    #endregion

    #region Private Debug Methods
    /// <summary>
    /// Lists each key with its stored count and percentage on the debug text when debug texts are
    /// on.
    /// </summary>
    private void DebugLocalAchievementData()
    {
        if(!_useDebugTexts)
        {
            return;
        }

        currentAchievementText.text = string.Empty;

        List<AchievementData> achievements = new List<AchievementData>();
        List<string> achievementKeyStrings = new List<string>();

        foreach (KeyValuePair<string, AchievementData> localAchievementData in _achievement)
        {
            achievements.Add(localAchievementData.Value);
            achievementKeyStrings.Add(localAchievementData.Key);
        }

        for (int achievementIndex = 0; achievementIndex < achievements.Count; achievementIndex++)
        {
            currentAchievementText.text += achievementKeyStrings[achievementIndex] + " - " + achievements[achievementIndex].count + "  "
                   + achievements[achievementIndex].percentage + "\n";
        }
    }
    #endregion

    #region Coroutines
    private IEnumerator SyncAchievementDataCoroutine(bool doSync)
    {       
        // Gives the platform time to settle after sign-in. StopAllCoroutines cancels a pending run
        // if the main menu unloads first.
        yield return new WaitForSeconds(waitTimeBeforeSyncAchievements);

        Social.LoadAchievements((IAchievement[] achievements) =>
        {
            SyncAchievementData(achievements, doSync);
        });        
    }
    #endregion

    #region Callbacks
    private void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The startup scene gets no subscriptions. Its unload still records it as the previous
        // scene.
        if (scene.name == startupSceneName)
        {
            return;
        }

        if (scene.name == mainMenuSceneName)
        {
            // Coming from any scene other than startup, the server list is loaded and compared
            // with doSync false, so it only refreshes the debug view.
            if(_previousSceneName != startupSceneName)
            {
                DebugLocalAchievementData();

                // Sync our local achievements with the server achievements
                if (Social.localUser.authenticated)
                {
                    Social.LoadAchievements((IAchievement[] achievements) =>
                    {
                        SyncAchievementData(achievements, false);
                    });
                }
                else
                {
                    if(_useDebugTexts)
                    {
                        debugText.text = "Player is not autohenticated";
                    }                   
                }
            }

            GuiManagerMainMenu.OnCallCreditsPanel += ReadInfo;
            CardBigController.OnAcquiredCard += GetAllCards;
        }
        else if (scene.name != mainMenuSceneName && scene.name != introSceneName && scene.name != theEndSceneName)
        {
            // All exit paths (loading a level, the main menu, the next level, a restart or a
            // reset) go to LoadLevel, so kill and box progress is saved however the player leaves.
            GameManager.OnEndOfLevel += EndOfLevel;
            GameManager.OnLoadLevel += LoadLevel;
            GameManager.OnLoadMainMenu += LoadLevel;
            GameManager.OnLoadNextLevel += LoadLevel;
            GameManager.OnRestartLevel += LoadLevel;
            GameManager.OnResettingLevel += LoadLevel;

            BoxesAndVasesDestroy.OnDestroyBoxesAndVases += BreakBoxes;
            EnemyHealth.OnEnemyDie += KillEnemy;

            // Seeded from stored counts so that the snapshots below mark where this level started.
            _killedEnemyCount = _achievement["KillEnemies"].count;
            _destroyedBoxCount = _achievement["BreakBoxesAndVases"].count;

            _startUpKilledEnemyCount = _killedEnemyCount;
            _startUpDestroyedBoxesCount = _destroyedBoxCount;

            _foundedChestCountInThisLevel = 0;
            _savedVillagerCountInThisLevel = 0;

            // The prefixes are tested in order with Contains, so a name holding more than one
            // prefix gets only the first matching branch.
            if (scene.name.Contains(adventureLevelScenePrefix))
            {
                GameManager.OnFoundChest += FoundChest;
                GameManager.OnFoundVillager += VillagerSaved;
            }
            else if (scene.name.Contains(bossLevelScenePrefix))
            {
                BossManager.OnEndOfBossLevel += EndOfBossLevel;
                BossManager.OnFinalBossIsDead += EndOfBossLevel;
            }

            else if (scene.name.Contains(timeLevelScenePrefix))
            {
                _completedChallengeLevels = _achievement["CompleteAllChallengeLevels"].count;
                _challengeLevelsCountWith3Stars = _achievement["Get3StarsOnAllChallengeLevels"].count;
                _got3StarsInThisChallengeLevel = false;

                // Stars are counted at load so that SetChallengeLevelAchievement can tell an
                // already three-starred level from a newly completed set.
                int starCount = 0;
                for (int starIndex = 0; starIndex < 3; starIndex++)
                {
                    if (SaveData.GetBool(GameManager.Instance.levelName + "Achieved_" + starIndex + "_StopwatchCount"))
                    {
                        starCount++;
                    }

                    if (starCount == 3)
                    {
                        _got3StarsInThisChallengeLevel = true;
                    }
                }
            }

        }
    }

    private void SceneUnloaded(Scene scene)
    {
        // Recorded before the startup check so the next SceneLoaded always knows where it came
        // from.
        _previousSceneName = scene.name;

        if (scene.name == startupSceneName)
        {
            return;
        }

        if (scene.name == mainMenuSceneName)
        {
            GuiManagerMainMenu.OnCallCreditsPanel -= ReadInfo;
            CardBigController.OnAcquiredCard -= GetAllCards;

            // Cancels a delayed sync that has not run yet when leaving the main menu.
            StopAllCoroutines();
        }
        else if (scene.name != mainMenuSceneName && scene.name != introSceneName && scene.name != theEndSceneName)
        {
            GameManager.OnEndOfLevel -= EndOfLevel;
            GameManager.OnLoadLevel -= LoadLevel;
            GameManager.OnLoadMainMenu -= LoadLevel;
            GameManager.OnLoadNextLevel -= LoadLevel;
            GameManager.OnRestartLevel -= LoadLevel;
            GameManager.OnResettingLevel -= LoadLevel;

            BoxesAndVasesDestroy.OnDestroyBoxesAndVases -= BreakBoxes;
            EnemyHealth.OnEnemyDie -= KillEnemy;

            if (scene.name.Contains(adventureLevelScenePrefix))
            {
                GameManager.OnFoundChest -= FoundChest;
                GameManager.OnFoundVillager -= VillagerSaved;
            }
            else if (scene.name.Contains(bossLevelScenePrefix))
            {
                BossManager.OnEndOfBossLevel -= EndOfBossLevel;
                BossManager.OnFinalBossIsDead -= EndOfBossLevel;
            }
        }
    }

    /// <summary>
    /// Kill and box totals are not saved here. They are applied when LoadLevel fires as the level
    /// is left.
    /// </summary>
    private void EndOfLevel()
    {
        switch (GameManager.Instance.levelPrefixName)
        {
            case "World1":
            case "World2":
            case "World3":
                BeatALevelWithoutKillingAnEnemy();
                BeatALevelWithoutBreakAnything();
                FindAllChests();
                SaveAllVillagers();
                BeatLevel30UnderTime();
                break;
            case "TimeLevel":
                SetChallengeLevelAchievement();
                break;
        }
    }

    private void LoadLevel()
    {
        SaveAchievementCounts();
    }

    /// <summary>
    /// Boss levels are identified by levelID 1 to 3; any other id grants nothing.
    /// </summary>
    private void EndOfBossLevel()
    {
        switch (GameManager.Instance.levelID)
        {
            case 1:
                SetAchievementState(_achievement["BeatBeeThor"]);
                break;
            case 2:
                SetAchievementState(_achievement["BeatGomoku"]);
                break;
            case 3:
                SetAchievementState(_achievement["BeatBorzandar"]);
                break;
            default:
                break;
        }
    }

    private void ReadInfo()
    {
        SetAchievementState(_achievement["ReadInfo"]);
    }

    /// <summary>
    /// Each acquired-card event adds one to the card count, whichever card it was.
    /// </summary>
    private void GetAllCards(int cardId)
    {
        SetAchievementState(_achievement["GetAllCards"], 1);
    }

    /// <summary>
    /// Counts every break; the level's breaks are stored and reported exactly when the running total
    /// reaches the threshold, else at level exit via SaveAchievementCounts.
    /// </summary>
    private void BreakBoxes()
    {
        _destroyedBoxCount++;

        if (_destroyedBoxCount == _achievement["BreakBoxesAndVases"].threshold)
        {
            SetAchievementState(_achievement["BreakBoxesAndVases"], _destroyedBoxCount - _startUpDestroyedBoxesCount);
        }
    }

    /// <summary>
    /// Works like BreakBoxes. Example: starting at 498, two kills reach the threshold of 500, so 2
    /// is saved and reported at once. Otherwise the delta waits for the level exit.
    /// </summary>
    private void KillEnemy()
    {
        _killedEnemyCount++;

        if (_killedEnemyCount == _achievement["KillEnemies"].threshold)
        {
            SetAchievementState(_achievement["KillEnemies"], _killedEnemyCount - _startUpKilledEnemyCount);
        }
    }

    /// <summary>
    /// Both per-level counters are zeroed on load and added to act totals only when the level ends.
    /// </summary>
    private void FoundChest()
    {
        _foundedChestCountInThisLevel++;
    }

    private void VillagerSaved()
    {
        _savedVillagerCountInThisLevel++;
    }

    /// <summary>
    /// Both authentication sources start the same delayed full sync, with doSync true, so missing
    /// increments and unlocks are sent.
    /// </summary>
    private void AuthenticatedToSocialPlatforms()
    {
        StartCoroutine(SyncAchievementDataCoroutine(true));
    }
    #endregion
}
