/*
 * Drives one regular adventure level button. On Start an unlocked button counts its saved villager
 * flags and chest flag to light its indicator images and label. On click it loads the level or
 * plays an error sound. The instantiater assigns levelId, levelPrefixName and isUnlocked right
 * after Instantiate and before Start runs, so Start builds its save keys from those values. The
 * world level events and the click listener are subscribed in OnEnable and released in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdventureLevelButtonController: MonoBehaviour
{
    private Button _button;
    /// <summary>
    /// One image per found villager; Start enables the first N, where N runs from 0 to 3, so the
    /// array needs three entries to cover every case.
    /// </summary>
    public Image[] redButton;
    public Image chest;
    public Text levelName;

    public int levelId {get; set;}
    public string levelPrefixName {get; set;}
    public bool isUnlocked {get; set;}
    
    private Button button { get { return _button ?? (_button = GetComponent<Button>()); } }

    /// <summary>
    /// Counted only in Start and stays 0 for locked buttons.
    /// </summary>
    private int _savedVillagerCount = 0;

    private void OnEnable()
    {
        GuiManagerMainMenu.OnCallWorld1Levels += FocusWorld1;
        GuiManagerMainMenu.OnCallWorld2Levels += FocusWorld2;
        GuiManagerMainMenu.OnCallWorld3Levels += FocusWorld3;
        button.onClick.AddListener (LevelButtonClicked);
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallWorld1Levels -= FocusWorld1;
        GuiManagerMainMenu.OnCallWorld2Levels -= FocusWorld2;
        GuiManagerMainMenu.OnCallWorld3Levels -= FocusWorld3;
        button.onClick.RemoveListener (LevelButtonClicked);
    }

    public void Start()
    {
        // Locked buttons keep their default images and label text.
        if (!isUnlocked)
        {
            return;
        }

        for (int i = 0; i < 3; ++i)
        {
            // Key example: prefix World1_, levelId 2 and i 0 give Found_World1_Level_2_Villager_0.
            if (SaveData.GetBool("Found_" + levelPrefixName + "Level_" + levelId + "_Villager_" + i, false))
            {
                _savedVillagerCount++;
            }
        }

        // Images light in order, so two found villagers enable redButton[0] and redButton[1],
        // whichever villagers they were.
        for (int i = 0; i < _savedVillagerCount; ++i)
        {
            redButton[i].enabled = true;
        }

        // Key example: prefix World1_ and levelId 2 give FoundChest_World1_2.
        if (SaveData.GetBool("FoundChest_" + levelPrefixName + levelId))
        {
            chest.enabled = true;
        }

        levelName.text = levelId.ToString();
    }

    private void LevelButtonClicked()
    {
        // Switching to LevelLoading before loading makes any later click fail this check.
        if (UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.World1LevelSelection
            || UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.World2LevelSelection
            || UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.World3LevelSelection)
        {
            if (isUnlocked)
            {
                UnitySingleton<GuiManagerMainMenu>.Instance.menuState = GuiManagerMainMenu.MenuState.LevelLoading;
                // The scene name is the prefix plus the id, e.g. World2_5.
                UnitySingleton<MainMenuManager>.Instance.LoadLevel(levelPrefixName + levelId);
                
                if (UnitySingleton<MainMenuManager>.Instance.sfxButton != null)
                {
                    UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxButton, 1f);
                }
            }
            else
            {
                if (UnitySingleton<MainMenuManager>.Instance.sfxButtonError != null)
                {
                    UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxButtonError, 1f);
                }
            }
        }
    }

    private void FocusWorld1()
    {
    }

    private void FocusWorld2()
    {
    }

    private void FocusWorld3()
    {
    }
}
