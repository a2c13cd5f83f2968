/*
 * Shows "0" until GameManager raises OnEndOfLevel, then writes the level's goldCount rather than
 * the running goldCountTotal that CoinTextController shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalCoinTextController : MonoBehaviour {

    #region Variables

    private Text _text;

    #endregion

    #region Methods

    private void Awake()
    {
        _text = GetComponent<Text>();
        _text.text = "0";
    }

    private void OnEnable()
    {
        GameManager.OnEndOfLevel += EndOfLevel;
    }

    private void OnDisable()
    {
        GameManager.OnEndOfLevel -= EndOfLevel;
    }

    private void EndOfLevel()
    {
        _text.text = UnitySingleton<GameManager>.Instance.goldCount.ToString();
    }

    #endregion
}
