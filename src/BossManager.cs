using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Ends a boss level when the boss's health reaches 0, then moves on: the next world after bosses
/// 1 and 2, the end scene after the last boss.
/// </summary>
public class BossManager : MonoBehaviour
{
    public static event Action OnEndOfBossLevel;
    public static event Action OnFinalBossIsDead;

    const int finalBossLevelID = 3;
    const string theEndSceneName = "TheEnd";

    /// <summary>
    /// Seconds between the boss's defeat and the next scene, long enough for the defeat banner and
    /// the final music fade.
    /// </summary>
    const float waitTimeBeforeNextLevel = 3f;

    private BossHealth _bossHealth;
    private bool _isBossDead;

    private void OnEnable()
    {
        BossHealth.OnDecreaseBossHealth += BossHealthDecreased;
    }

    private void OnDisable()
    {
        BossHealth.OnDecreaseBossHealth -= BossHealthDecreased;
    }

    private void Awake()
    {
        _bossHealth = FindObjectOfType<BossHealth>();
    }

    private void BossHealthDecreased()
    {
        if (_isBossDead || _bossHealth == null || _bossHealth.currentHealth > 0)
        {
            return;
        }

        _isBossDead = true;

        UnitySingleton<GameManager>.Instance.EndOfLevel();

        if (UnitySingleton<GameManager>.Instance.levelID == finalBossLevelID)
        {
            if (OnFinalBossIsDead != null)
            {
                OnFinalBossIsDead();
            }
        }
        else
        {
            if (OnEndOfBossLevel != null)
            {
                OnEndOfBossLevel();
            }
        }

        StartCoroutine(LoadNextLevelAfterWait());
    }

    private IEnumerator LoadNextLevelAfterWait()
    {
        yield return new WaitForSeconds(waitTimeBeforeNextLevel);

        if (UnitySingleton<GameManager>.Instance.levelID == finalBossLevelID)
        {
            UnitySingleton<GameManager>.Instance.LoadLevel(theEndSceneName);
        }
        else
        {
            UnitySingleton<GameManager>.Instance.LoadNextLevel();
        }
    }
}
