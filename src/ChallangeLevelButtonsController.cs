/*
 * Drives one challenge level button. On Start an unlocked button counts its saved stopwatch flags
 * to light its yellow images. A click in the challenge level selection menu loads the level or,
 * when the level is locked, opens a warning panel with the target value. levelID and isUnlocked
 * must be set before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallangeLevelButtonsController: MonoBehaviour
{
    public Image[] yellowButton;
    private int _stopwatchCount = 0;
    
    private string levelPrefixName = "TimeLevel_";
    private int _targetValueMultiplier = 10;

    public int targetValue
    {
        // Grows by ten per level: levelID 1 gives 0 and levelID 4 gives 30.
        get { return _targetValueMultiplier*(levelID - 1); }
    }
    
    public int levelID {get; set;}
    public bool isUnlocked {get; set;}

    private Button _button;
    private Button button { get { return _button ?? (_button = GetComponent<Button>()); } }

    private void OnEnable()
    {
        GuiManagerMainMenu.OnCallChallengeLevels += Focus;
        button.onClick.AddListener (LevelButtonClicked);
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallChallengeLevels -= Focus;
        button.onClick.RemoveListener (LevelButtonClicked);
    }

    public void Start()
    {
        if (!isUnlocked)
        {
            return;
        }

        for (int i = 0; i < 3; ++i)
        {
            // Key example: levelID 3 and i 0 give TimeLevel_3Achieved_0_StopwatchCount.
            if (SaveData.GetBool(levelPrefixName + levelID + "Achieved_" + i + "_StopwatchCount", false))
            {
                _stopwatchCount++;
            }
        }

        for (int i = 0; i < _stopwatchCount; ++i)
        {
            // yellowButton needs as many entries as found flags, up to three.
            yellowButton[i].enabled = true;
        }
    }

    private void LevelButtonClicked()
    {
        if (UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.ChallengeLevelSelection)
        {
            if (isUnlocked)
            {
                // Moving to LevelLoading makes any further click fail the menu state check.
                UnitySingleton<GuiManagerMainMenu>.Instance.menuState = GuiManagerMainMenu.MenuState.LevelLoading;
                UnitySingleton<MainMenuManager>.Instance.LoadLevel(levelPrefixName + levelID);

                if (UnitySingleton<MainMenuManager>.Instance.sfxButton != null)
                {
                    UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxButton, 1f);
                }
            }
            else
            {
                UnitySingleton<GuiManagerMainMenu>.Instance.OnCallChallengeWarningPanel(targetValue);
            }
        }
    }

    private void Focus()
    {
    }
}
