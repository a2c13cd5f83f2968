/*
 * Detects whether the game runs on an Android TV by asking Android's UiModeManager for the current
 * mode type through Unity's Java bridge, and caches the answer.
 */
using UnityEngine;

public class AndroidTvDetectionManager : UnitySingleton<AndroidTvDetectionManager>
{
    #region Private Variables
    /// <summary>
    /// Null means not checked yet. The first read of isAndroidTv fills it, so the Java calls run
    /// once.
    /// </summary>
    private bool? _isAndroidTv;
    #endregion

    #region Public Properties
    public bool isAndroidTv
    {
        get { 
            if(_isAndroidTv == null)
                _isAndroidTv = IsAndroidTv(); 
            
            return (bool)_isAndroidTv; 
        }
    }
    #endregion

    /// <summary>
    /// Needs an Android player, since AndroidJavaClass works only there.
    /// </summary>
    bool IsAndroidTv()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass context = new AndroidJavaClass("android.content.Context");
        AndroidJavaObject uiModeService = context.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
        AndroidJavaObject uiModeManager = currentActivity.Call<AndroidJavaObject>("getSystemService", uiModeService);
        int uiMode = uiModeManager.Call<int>("getCurrentModeType");
        AndroidJavaClass configuration = new AndroidJavaClass("android.content.res.Configuration");
        int televisionModeType = configuration.GetStatic<int>("UI_MODE_TYPE_TELEVISION");

        // The television constant is read from Configuration at runtime and compared with the
        // current mode type.
        return televisionModeType == uiMode;
    }
  
}
