/*
 * Opens a world's level selection when its button is clicked. worldId 1, 2 or 3 calls the matching
 * CallWorld level method on GuiManagerMainMenu, and the button sound follows. A locked button
 * plays the error sound instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WorldButtonController : MonoBehaviour
{
    /// <summary>
    /// Set in the Inspector; ids other than 1 to 3 open nothing but still play the button sound
    /// when the button is unlocked.
    /// </summary>
    public int worldId;
    private Button _button;
    /// <summary>
    /// Defaults to false, so the button plays only the error sound until some code sets it.
    /// </summary>
    public bool isUnlocked {get; set;}

    private Button button { get { return _button ?? (_button = GetComponent<Button>()); } }

    void OnEnable()
    {
        button.onClick.AddListener(WorldButtonClicked);
    }

    void OnDisable()
    {
        button.onClick.RemoveListener(WorldButtonClicked);
    }

    private void WorldButtonClicked()
    {
        if (isUnlocked)
        {
            if (worldId == 1)
            {
                UnitySingleton<GuiManagerMainMenu>.Instance.CallWorld1Levels();
            }
            else if (worldId == 2)
            {
                 UnitySingleton<GuiManagerMainMenu>.Instance.CallWorld2Levels();
            }
            else if (worldId == 3)
            {
                 UnitySingleton<GuiManagerMainMenu>.Instance.CallWorld3Levels();
            }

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
