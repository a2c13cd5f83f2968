using UnityEngine;
using UnityEngine.UI;

public class ChallangeModeTimeCounterController : MonoBehaviour {

    #region Variables

    private Text _text;

    #endregion

    #region Methods

    private void Awake()
    {
        _text = GetComponent<Text>();
        _text.text = UnitySingleton<TimeLevelManager>.Instance.timeCounter.ToString();
    }

    private void OnEnable()
    {
        GameManager.OnEndOfLevel += EndOfLevel;
    }

    private void OnDisable()
    {
        GameManager.OnEndOfLevel -= EndOfLevel;
    }

    private void Update()
    {
        // Rounds down to two decimals, so 12.349 shows as 12.34 followed by the double-quote
        // seconds mark; it is redrawn every frame.
        _text.text = (Mathf.Floor(UnitySingleton<TimeLevelManager>.Instance.timeCounter * 100f) / 100f).ToString() + "''";
    }

    /// <summary>
    /// Shows currentTime rather than timeCounter when the level ends, using the same two-decimal
    /// floor, and stops Update from redrawing it.
    /// </summary>
    private void EndOfLevel()
    {
        enabled = false;
        _text.text = (Mathf.Floor(UnitySingleton<TimeLevelManager>.Instance.currentTime * 100f) / 100f).ToString() + "''";
    }

    #endregion
}
