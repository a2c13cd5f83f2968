using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Per-level state and flow: lives, mana, gold, villagers and chest, pausing, scene loads and the
/// end of the level. The level scene is named "<prefix>_<id>", e.g. "World1_3", "TimeLevel_2" or
/// "BossLevel_1".
/// </summary>
public class GameManager : UnitySingleton<GameManager>
{
    #region Constants
    const string mainMenuSceneName = "MainMenu";
    const string theEndSceneName = "TheEnd";
    const string adventureLevelPrefix = "World";
    const string timeLevelPrefix = "TimeLevel";
    const string bossLevelPrefix = "BossLevel";

    const int maxLifeCount = 3;
    const int defaultManaCount = 3;
    const int extraManaCount = 4;

    const int adventureLevelCount = 10;
    const int worldCount = 3;
    const int villagerCount = 3;
    const int challengeLevelCount = 9;

    /// <summary>
    /// Saved villagers needed per challenge level, as on the challenge level buttons: level n
    /// needs 10 * (n - 1).
    /// </summary>
    const int challengeLevelTargetStep = 10;
    #endregion

    #region Events
    public static event Action OnGameHasStarted;
    public static event Action<bool> OnPauseTheGame;
    public static event Action OnRestartLevel;
    public static event Action OnLoadMainMenu;
    public static event Action OnLoadNextLevel;
    public static event Action OnLoadLevel;
    public static event Action OnResettingLevel;
    public static event Action OnEndOfLevel;

    public static event Action<int> OnCollectGold;
    public static event Action OnFoundVillager;
    public static event Action OnFoundChest;

    public static event Action OnDecreaseLifeCount;
    public static event Action OnIncreaseLifeCount;
    public static event Action OnUseExtraLife;
    public static event Action OnGetMana;
    public static event Action OnUseMana;
    #endregion

    #region Public Variables
    /// <summary>
    /// Names are set by the scene; the found flags are filled in at Awake and during play.
    /// </summary>
    public Villager[] villagers = { new Villager(), new Villager(), new Villager() };
    #endregion

    #region Public Properties
    public string levelName { get; private set; }
    public string levelPrefixName { get; private set; }
    public int levelID { get; private set; }

    /// <summary>
    /// The transform tagged "Player", looked up again while there is none.
    /// </summary>
    public Transform player
    {
        get
        {
            if (_player == null)
            {
                GameObject playerObject = GameObject.FindGameObjectWithTag("Player");

                if (playerObject != null)
                {
                    _player = playerObject.transform;
                }
            }

            return _player;
        }
    }

    public int lifeCount { get; private set; }
    public int manaCount { get; private set; }
    public bool extraMana { get; private set; }
    public bool extraOneTimeLife { get; private set; }

    /// <summary>
    /// Gold collected in this level, and the saved gold plus it.
    /// </summary>
    public int goldCount { get; private set; }
    public int goldCountTotal { get; private set; }

    public bool foundChest { get; private set; }
    public bool savedFoundChest { get; private set; }

    public bool isGameOver { get; private set; }

    /// <summary>
    /// Scaled seconds from the level load to EndOfLevel.
    /// </summary>
    public float levelDuration { get; private set; }
    #endregion

    #region Private Variables
    private Transform _player;
    private float _levelStartTime;
    private bool _gameHasStarted;
    #endregion

    #region Unity Callbacks
    private void Awake()
    {
        ReadLevelName(SceneManager.GetActiveScene().name);

        lifeCount = maxLifeCount;

        extraMana = SaveData.GetBool("ExtraMana", false);
        extraOneTimeLife = SaveData.GetBool("ExtraOneTimeLife", false);

        manaCount = SaveData.GetBool("FullManaOnStartup", false) ? maxManaCount : 0;

        goldCount = 0;
        goldCountTotal = SaveData.GetInt("SavedGoldCount", 0);

        savedFoundChest = SaveData.GetBool(chestSaveName, false);

        for (int i = 0; i < villagers.Length; i++)
        {
            villagers[i].foundVillager = false;
            villagers[i].savedFoundVillager = SaveData.GetBool(VillagerSaveName(i), false);
        }

        _levelStartTime = Time.time;
    }

    /// <summary>
    /// Play starts with the first press of an on-screen button or of a keyboard action button.
    /// </summary>
    private void Update()
    {
        if (!_gameHasStarted && HasAnyInputPressed())
        {
            _gameHasStarted = true;

            if (OnGameHasStarted != null)
            {
                OnGameHasStarted();
            }
        }
    }
    #endregion

    #region Public Methods
    public void PauseGame()
    {
        Time.timeScale = 0f;

        if (OnPauseTheGame != null)
        {
            OnPauseTheGame(true);
        }
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;

        if (OnPauseTheGame != null)
        {
            OnPauseTheGame(false);
        }
    }

    public void RestartLevel()
    {
        if (OnRestartLevel != null)
        {
            OnRestartLevel();
        }

        LoadScene(levelName);
    }

    public void LoadMainMenu()
    {
        if (OnLoadMainMenu != null)
        {
            OnLoadMainMenu();
        }

        LoadScene(mainMenuSceneName);
    }

    public void LoadNextLevel()
    {
        if (OnLoadNextLevel != null)
        {
            OnLoadNextLevel();
        }

        LoadScene(nextLevelName);
    }

    public void LoadLevel(string sceneName)
    {
        if (OnLoadLevel != null)
        {
            OnLoadLevel();
        }

        LoadScene(sceneName);
    }

    /// <summary>
    /// Reloads the level after the player has lost the last life.
    /// </summary>
    public void ResetLevel()
    {
        if (OnResettingLevel != null)
        {
            OnResettingLevel();
        }

        LoadScene(levelName);
    }

    public void CollectGold(int amount)
    {
        goldCount += amount;
        goldCountTotal += amount;

        if (OnCollectGold != null)
        {
            OnCollectGold(goldCountTotal);
        }
    }

    /// <summary>
    /// Counts each villager once, and not at all when an earlier run already saved it.
    /// </summary>
    public void FoundVillager(int id)
    {
        if (villagers[id].foundVillager || villagers[id].savedFoundVillager)
        {
            return;
        }

        villagers[id].foundVillager = true;

        if (OnFoundVillager != null)
        {
            OnFoundVillager();
        }
    }

    public void FoundChest()
    {
        if (foundChest || savedFoundChest)
        {
            return;
        }

        foundChest = true;

        if (OnFoundChest != null)
        {
            OnFoundChest();
        }
    }

    /// <summary>
    /// Losing the last life spends the extra one-time life if there is one, which gives one life
    /// back; otherwise the level is reset.
    /// </summary>
    public void DecreaseLifeCount()
    {
        if (lifeCount <= 0)
        {
            return;
        }

        lifeCount--;

        if (OnDecreaseLifeCount != null)
        {
            OnDecreaseLifeCount();
        }

        if (lifeCount > 0)
        {
            return;
        }

        if (extraOneTimeLife)
        {
            extraOneTimeLife = false;

            if (OnUseExtraLife != null)
            {
                OnUseExtraLife();
            }

            IncreaseLifeCount();
        }
        else
        {
            ResetLevel();
        }
    }

    public void IncreaseLifeCount()
    {
        if (lifeCount < maxLifeCount)
        {
            lifeCount++;

            if (OnIncreaseLifeCount != null)
            {
                OnIncreaseLifeCount();
            }
        }
    }

    public void GetMana()
    {
        manaCount = maxManaCount;

        if (OnGetMana != null)
        {
            OnGetMana();
        }
    }

    public void UseMana()
    {
        if (manaCount > 0)
        {
            manaCount--;

            if (OnUseMana != null)
            {
                OnUseMana();
            }
        }
    }

    /// <summary>
    /// Runs once: stores the duration, saves the progress of this level and then tells the
    /// listeners.
    /// </summary>
    public void EndOfLevel()
    {
        if (isGameOver)
        {
            return;
        }

        isGameOver = true;
        levelDuration = Time.time - _levelStartTime;

        SaveProgress();

        if (OnEndOfLevel != null)
        {
            OnEndOfLevel();
        }
    }

    /// <summary>
    /// Villagers saved over all adventure levels, the count the challenge levels are unlocked by.
    /// </summary>
    public static int SavedVillagerCount()
    {
        int count = 0;

        for (int w = 1; w <= worldCount; w++)
        {
            for (int l = 1; l <= adventureLevelCount; l++)
            {
                for (int v = 0; v < villagerCount; v++)
                {
                    if (SaveData.GetBool("Found_" + adventureLevelPrefix + w + "_Level_" + l + "_Villager_" + v))
                    {
                        count++;
                    }
                }
            }
        }

        return count;
    }
    #endregion

    #region Private Properties
    private int maxManaCount
    {
        get { return extraMana ? extraManaCount : defaultManaCount; }
    }

    private string chestSaveName
    {
        get { return "FoundChest_" + levelName; }
    }

    /// <summary>
    /// WorldW_L goes to WorldW_(L+1), WorldW_10 to BossLevel_W, BossLevel_W to World(W+1)_1 and the
    /// last boss to TheEnd. A challenge level goes to the next one while its target is met, else to
    /// the main menu.
    /// </summary>
    private string nextLevelName
    {
        get
        {
            if (levelPrefixName == bossLevelPrefix)
            {
                if (levelID >= worldCount)
                {
                    return theEndSceneName;
                }

                return adventureLevelPrefix + (levelID + 1) + "_1";
            }

            if (levelPrefixName == timeLevelPrefix)
            {
                if (levelID < challengeLevelCount && SavedVillagerCount() >= challengeLevelTargetStep * levelID)
                {
                    return timeLevelPrefix + "_" + (levelID + 1);
                }

                return mainMenuSceneName;
            }

            if (levelID >= adventureLevelCount)
            {
                return bossLevelPrefix + "_" + levelPrefixName.Substring(adventureLevelPrefix.Length);
            }

            return levelPrefixName + "_" + (levelID + 1);
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// "World1_3" gives the prefix "World1" and the id 3.
    /// </summary>
    private void ReadLevelName(string sceneName)
    {
        levelName = sceneName;
        levelPrefixName = sceneName;
        levelID = 0;

        int separatorIndex = sceneName.LastIndexOf('_');

        if (separatorIndex >= 0)
        {
            int id;

            if (int.TryParse(sceneName.Substring(separatorIndex + 1), out id))
            {
                levelPrefixName = sceneName.Substring(0, separatorIndex);
                levelID = id;
            }
        }
    }

    private string VillagerSaveName(int villagerId)
    {
        return "Found_" + levelPrefixName + "_Level_" + levelID + "_Villager_" + villagerId;
    }

    /// <summary>
    /// Unlocks the next adventure or boss level, and stores the villagers, the chest and the gold.
    /// </summary>
    private void SaveProgress()
    {
        if (levelPrefixName.StartsWith(adventureLevelPrefix) || levelPrefixName == bossLevelPrefix)
        {
            string nextLevel = nextLevelName;

            if (nextLevel != theEndSceneName)
            {
                SaveData.SetBool(nextLevel, true);
            }
        }

        for (int i = 0; i < villagers.Length; i++)
        {
            if (villagers[i].foundVillager)
            {
                SaveData.SetBool(VillagerSaveName(i), true);
            }
        }

        if (foundChest)
        {
            SaveData.SetBool(chestSaveName, true);
        }

        SaveData.SetInt("SavedGoldCount", goldCountTotal);

        SaveData.Save();
    }

    private bool HasAnyInputPressed()
    {
        InputManager inputManager = UnitySingleton<InputManager>.Instance;

        return inputManager.anyButtonHasPressed
            || inputManager.controlButtonPressed
            || inputManager.JumpButtonDown()
            || inputManager.FireButtonDown()
            || inputManager.SpellAttackButtonDown();
    }

    private void LoadScene(string sceneName)
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(sceneName);
    }
    #endregion
}
