/// <summary>
/// One achievement: its platform id, how it is earned, and where its progress is saved. count and
/// completed read the save data each time, so they always show the stored state.
/// </summary>
public class AchievementData
{
    public enum AchievementType
    {
        Bool,
        Percentage
    }

    public string id { get; private set; }
    public AchievementType type { get; private set; }

    /// <summary>
    /// For Percentage, the count that completes it; for the timed Bool ones, a time limit in
    /// seconds.
    /// </summary>
    public int threshold { get; private set; }

    public string hasCompleteSaveLocation { get; private set; }
    public string countSaveLocation { get; private set; }

    public AchievementData(string id, AchievementType type, int threshold)
    {
        this.id = id;
        this.type = type;
        this.threshold = threshold;

        hasCompleteSaveLocation = id + "_HasComplete";
        countSaveLocation = id + "_Count";
    }

    public int count
    {
        get { return SaveData.GetInt(countSaveLocation, 0); }
    }

    public bool completed
    {
        get { return SaveData.GetBool(hasCompleteSaveLocation, false); }
    }

    /// <summary>
    /// 100 once completed, else the count as a share of the threshold; 0 without a threshold.
    /// </summary>
    public double percentage
    {
        get
        {
            if (completed)
            {
                return 100d;
            }

            if (threshold <= 0)
            {
                return 0d;
            }

            return count * 100d / threshold;
        }
    }
}
