using UnityEngine;
using System;

/// <summary>
/// Clock and sack count of a challenge level. The clock starts with play; breaking the last sack
/// ends the level and awards the stopwatches whose times were met, running out of time stops the
/// run.
/// </summary>
public class TimeLevelManager : UnitySingleton<TimeLevelManager>
{
    #region Constants
    const int stopwatchCount = 3;
    #endregion

    #region Events
    public static event Action OnTimeOut;
    public static event Action OnDecreaseEnemyCount;
    #endregion

    #region Public Variables
    /// <summary>
    /// Seconds allowed for the level; set by the scene.
    /// </summary>
    public float timeLimit;

    /// <summary>
    /// Stopwatch i is earned when the level is finished within stopwatchTimes[i] seconds; set by
    /// the scene.
    /// </summary>
    public float[] stopwatchTimes = new float[stopwatchCount];
    #endregion

    #region Public Properties
    /// <summary>
    /// Sacks left to break; starts at the number of EnemyHealth objects in the scene.
    /// </summary>
    public int totalEnemyCount { get; private set; }

    /// <summary>
    /// Seconds since play started.
    /// </summary>
    public float currentTime { get; private set; }

    /// <summary>
    /// Seconds left.
    /// </summary>
    public float timeCounter
    {
        get { return Mathf.Max(0f, timeLimit - currentTime); }
    }

    public float bestTime { get; private set; }

    /// <summary>
    /// Stopwatches earned by this run.
    /// </summary>
    public bool[] achievedStopWatch { get; private set; }

    /// <summary>
    /// Stopwatches saved by earlier runs, read when the level loads.
    /// </summary>
    public bool[] savedAchievedStopWatch { get; private set; }
    #endregion

    #region Private Variables
    private bool _isClockRunning;
    private bool _hasTimedOut;
    #endregion

    #region Unity Callbacks
    private void Awake()
    {
        totalEnemyCount = FindObjectsOfType<EnemyHealth>().Length;

        achievedStopWatch = new bool[stopwatchCount];
        savedAchievedStopWatch = new bool[stopwatchCount];

        for (int i = 0; i < stopwatchCount; i++)
        {
            savedAchievedStopWatch[i] = SaveData.GetBool(StopwatchSaveName(i), false);
        }
    }

    private void OnEnable()
    {
        GameManager.OnGameHasStarted += StartClock;
        EnemyHealth.OnEnemyDie += DecreaseEnemyCount;
    }

    private void OnDisable()
    {
        GameManager.OnGameHasStarted -= StartClock;
        EnemyHealth.OnEnemyDie -= DecreaseEnemyCount;
    }

    private void Update()
    {
        if (!_isClockRunning)
        {
            return;
        }

        currentTime += Time.deltaTime;

        if (currentTime >= timeLimit)
        {
            currentTime = timeLimit;
            _isClockRunning = false;
            _hasTimedOut = true;

            if (OnTimeOut != null)
            {
                OnTimeOut();
            }
        }
    }
    #endregion

    #region Private Methods
    private string StopwatchSaveName(int stopwatchId)
    {
        return UnitySingleton<GameManager>.Instance.levelName + "Achieved_" + stopwatchId + "_StopwatchCount";
    }

    private string BestTimeSaveName()
    {
        return UnitySingleton<GameManager>.Instance.levelName + "_BestTime";
    }

    /// <summary>
    /// Stopwatches are only ever saved as earned, never taken back by a slower run; the best time
    /// keeps the fastest run.
    /// </summary>
    private void CompleteLevel()
    {
        _isClockRunning = false;

        for (int i = 0; i < stopwatchCount; i++)
        {
            achievedStopWatch[i] = currentTime <= stopwatchTimes[i];

            if (achievedStopWatch[i])
            {
                SaveData.SetBool(StopwatchSaveName(i), true);
            }
        }

        bestTime = currentTime;

        if (SaveData.HasKey(BestTimeSaveName()) && SaveData.GetFloat(BestTimeSaveName()) < currentTime)
        {
            bestTime = SaveData.GetFloat(BestTimeSaveName());
        }

        SaveData.SetFloat(BestTimeSaveName(), bestTime);

        UnitySingleton<GameManager>.Instance.EndOfLevel();
    }
    #endregion

    #region Callbacks
    private void StartClock()
    {
        if (!_hasTimedOut)
        {
            _isClockRunning = true;
        }
    }

    /// <summary>
    /// Sacks broken after the time ran out no longer count.
    /// </summary>
    private void DecreaseEnemyCount()
    {
        if (_hasTimedOut || totalEnemyCount <= 0)
        {
            return;
        }

        totalEnemyCount--;

        if (OnDecreaseEnemyCount != null)
        {
            OnDecreaseEnemyCount();
        }

        if (totalEnemyCount == 0)
        {
            CompleteLevel();
        }
    }
    #endregion
}
