using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Start-up scene: signs in to the social platform, then opens the main menu whether or not
/// signing in succeeded.
/// </summary>
public class SocialPlatformsAuthenticationManager : MonoBehaviour
{
    private const string mainMenuSceneName = "MainMenu";

    /// <summary>
    /// Raised on a successful sign-in, before the main menu is loaded.
    /// </summary>
    public static event Action OnAuthenticateToSocialPlatforms;

    /// <summary>
    /// Start rather than Awake, so the managers of this scene have subscribed in their OnEnable.
    /// </summary>
    private void Start()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                if (OnAuthenticateToSocialPlatforms != null)
                {
                    OnAuthenticateToSocialPlatforms();
                }
            }

            SceneManager.LoadScene(mainMenuSceneName);
        });
    }
}
