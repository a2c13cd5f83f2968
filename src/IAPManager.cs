using System;

/// <summary>
/// Ad-free mode as recorded by a purchase. No purchase is made here: the saved flag is only read.
/// </summary>
public static class IAPManager
{
    const string adFreeModeSaveName = "HasUnlockedADFreeMode";

    /// <summary>
    /// Raised when ad-free mode is bought while the game runs.
    /// </summary>
    public static event Action UnlockedAdFreeMode;

    public static bool hasAdFreeModeUnlocked
    {
        get { return SaveData.GetBool(adFreeModeSaveName, false); }
    }
}
