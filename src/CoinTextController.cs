/*
 * Shows the player's gold on a Text. Awake writes GameManager's goldCountTotal, then each
 * OnCollectGold event overwrites it with the count the event passes, as long as the component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinTextController : MonoBehaviour
{

    #region Variables

    private Text _text;

    #endregion

    #region Methods

    private void Awake()
    {
        _text = GetComponent<Text>();
        _text.text = UnitySingleton<GameManager>.Instance.goldCountTotal.ToString();
    }

    private void OnEnable()
    {
        GameManager.OnCollectGold += CollectGold;
    }

    private void OnDisable()
    {
        GameManager.OnCollectGold -= CollectGold;
    }

    private void CollectGold(int goldCount)
    {
        _text.text = goldCount.ToString();
    }

    #endregion
}
