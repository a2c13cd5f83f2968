using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Main menu actions behind GuiManagerMainMenu's guards: scene loads, web pages, the achievements
/// view, resetting and quitting. Also holds the two menu button sounds.
/// </summary>
public class MainMenuManager : UnitySingleton<MainMenuManager>
{
    #region Constants
    private const string mainMenuSceneName = "MainMenu";

    private const string privacyPolicyUrl = "PRIVACY_POLICY_URL";
    private const string facebookPageUrl = "FACEBOOK_PAGE_URL";
    private const string twitterPageUrl = "TWITTER_PAGE_URL";
    private const string webSiteUrl = "WEB_SITE_URL";
    private const string soundtrackUrl = "SOUNDTRACK_URL";
    #endregion

    #region Events
    /// <summary>
    /// Raised when signing in from the achievements button succeeds.
    /// </summary>
    public static event Action OnAuthenticateToSocialPlatforms;
    public static event Action OnQuitGame;
    #endregion

    #region Public Variables
    public AudioClip sfxButton;
    public AudioClip sfxButtonError;
    #endregion

    #region Unity Callbacks
    private void Awake()
    {
        sfxButton = Resources.Load("Audio/MainMenu/sfxButton") as AudioClip;
        sfxButtonError = Resources.Load("Audio/MainMenu/sfxButtonError") as AudioClip;
    }

    /// <summary>
    /// World 1 is always open; another world opens once its first level has been unlocked.
    /// </summary>
    private void Start()
    {
        WorldButtonController[] worldButtons = FindObjectsOfType<WorldButtonController>();

        for (int i = 0; i < worldButtons.Length; i++)
        {
            int worldId = worldButtons[i].worldId;
            worldButtons[i].isUnlocked = worldId == 1 || SaveData.GetBool("World" + worldId + "_1");
        }
    }
    #endregion

    #region Public Methods
    public void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public void CallPrivacyPolicyPage()
    {
        Application.OpenURL(privacyPolicyUrl);
    }

    public void CallFacebookPage()
    {
        Application.OpenURL(facebookPageUrl);
    }

    public void CallTwitterPage()
    {
        Application.OpenURL(twitterPageUrl);
    }

    public void CallWebSite()
    {
        Application.OpenURL(webSiteUrl);
    }

    public void CallSoundtrackOnYoutube()
    {
        Application.OpenURL(soundtrackUrl);
    }

    /// <summary>
    /// Signs in first when needed; the view opens only once signing in has succeeded.
    /// </summary>
    public void CallAchievementPanel()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    if (OnAuthenticateToSocialPlatforms != null)
                    {
                        OnAuthenticateToSocialPlatforms();
                    }

                    Social.ShowAchievementsUI();
                }
            });
        }
    }

    /// <summary>
    /// Deletes every saved key, writes the empty save at once, and starts the menu afresh.
    /// </summary>
    public void ResetGame()
    {
        SaveData.DeleteAll();
        SaveData.Save();

        SceneManager.LoadScene(mainMenuSceneName);
    }

    public void QuitGame()
    {
        if (OnQuitGame != null)
        {
            OnQuitGame();
        }

        Application.Quit();
    }
    #endregion
}
