using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Big card shown on the buying screen. Its buy button is the Button on the child that carries
/// BuyButtonController; a click buys the card with saved gold while the menu is in CardBuying.
/// </summary>
public class CardBigController : MonoBehaviour
{
    public int cardID;
    public int price;
    /// <summary>
    /// Save key of the ability the card grants, e.g. "ExtraMana"; left empty when it grants none.
    /// </summary>
    public string abilitySaveKey;

    /// <summary>
    /// Carries the id of the card just bought.
    /// </summary>
    public static event Action<int> OnAcquiredCard;

    private Button _buyButton;

    private Button buyButton { get { return _buyButton ?? (_buyButton = GetComponentInChildren<BuyButtonController>().GetComponent<Button>()); } }

    private string acquiredSaveKey
    {
        get { return "Card_" + cardID + "_Acquired"; }
    }

    private void OnEnable()
    {
        buyButton.onClick.AddListener(BuyButtonClicked);
    }

    private void OnDisable()
    {
        buyButton.onClick.RemoveListener(BuyButtonClicked);
    }

    /// <summary>
    /// A card already owned only plays the error sound; too little gold plays it too and moves the
    /// menu to CardBuyingWarning, from which back returns to CardBuying.
    /// </summary>
    private void BuyButtonClicked()
    {
        GuiManagerMainMenu guiManager = UnitySingleton<GuiManagerMainMenu>.Instance;

        if (guiManager.menuState != GuiManagerMainMenu.MenuState.CardBuying)
        {
            return;
        }

        int savedGoldCount = SaveData.GetInt("SavedGoldCount", 0);

        if (SaveData.GetBool(acquiredSaveKey))
        {
            UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxButtonError, 1f);
        }
        else if (savedGoldCount < price)
        {
            guiManager.menuState = GuiManagerMainMenu.MenuState.CardBuyingWarning;
            UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxButtonError, 1f);
        }
        else
        {
            SaveData.SetInt("SavedGoldCount", savedGoldCount - price);
            SaveData.SetBool(acquiredSaveKey, true);
            SaveData.SetInt("CurrentCardCount", SaveData.GetInt("CurrentCardCount", 0) + 1);

            if (!string.IsNullOrEmpty(abilitySaveKey))
            {
                SaveData.SetBool(abilitySaveKey, true);
            }

            SaveData.Save();

            UnitySingleton<AudioManager>.Instance.PlayOneShot(UnitySingleton<MainMenuManager>.Instance.sfxButton, 1f);

            if (OnAcquiredCard != null)
            {
                OnAcquiredCard(cardID);
            }
        }
    }
}
