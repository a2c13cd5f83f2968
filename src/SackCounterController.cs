/*
 * Shows the remaining enemy count on time levels. Awake writes TimeLevelManager's totalEnemyCount,
 * and each OnDecreaseEnemyCount event rereads that same field, so the number shown is whatever the
 * manager holds at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class SackCounterController : MonoBehaviour {

    #region Variables

    private Text _text;

    #endregion

    #region Methods

    private void Awake()
    {
        _text = GetComponent<Text>();
        _text.text = UnitySingleton<TimeLevelManager>.Instance.totalEnemyCount.ToString();
    }

    private void OnEnable()
    {
        TimeLevelManager.OnDecreaseEnemyCount += DecreaseCounter;
    }

    private void OnDisable()
    {
        TimeLevelManager.OnDecreaseEnemyCount -= DecreaseCounter;
    }

    private void DecreaseCounter()
    {
        _text.text = UnitySingleton<TimeLevelManager>.Instance.totalEnemyCount.ToString();
    }

    #endregion
}
