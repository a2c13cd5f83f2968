/*
 * Loads a boss level when its button is clicked in any world level selection menu, or plays the
 * error sound if the level is locked. The instantiater sets levelId and isUnlocked right after
 * creating the button. The click listener is added in OnEnable and removed in OnDisable, so a
 * disabled button holds no subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdventureBossLevelButtonController : MonoBehaviour
{
    private Button _button;
    
    public int levelId {get; set;}
    public bool isUnlocked {get; set;}
    
    /// <summary>
    /// Joined with levelId to form the scene name, e.g. levelId 2 gives BossLevel_2, the same key
    /// the instantiater reads for the unlock flag.
    /// </summary>
    private string levelPrefixName = "BossLevel_";
    
    private Button button { get { return _button ?? (_button = GetComponent<Button>()); } }

    private void OnEnable()
    {
        button.onClick.AddListener (LevelButtonClicked);
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener (LevelButtonClicked);
    }

    private void LevelButtonClicked()
    {
        // Clicks in any other menu state are ignored, including LevelLoading, so a second click
        // during loading does nothing.
        if (UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.World1LevelSelection
            || UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.World2LevelSelection
            || UnitySingleton<GuiManagerMainMenu>.Instance.menuState == GuiManagerMainMenu.MenuState.World3LevelSelection)
        {
            if (isUnlocked)
            {
                UnitySingleton<GuiManagerMainMenu>.Instance.menuState = GuiManagerMainMenu.MenuState.LevelLoading;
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
}
