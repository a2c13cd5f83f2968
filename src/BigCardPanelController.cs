using UnityEngine;

/// <summary>
/// Holds the ten big cards (filled by CardInstantiater) and shows only the selected one through
/// its CanvasGroup.
/// </summary>
public class BigCardPanelController : MonoBehaviour
{
    public GameObject[] cards = new GameObject[10];

    private void OnEnable()
    {
        GuiManagerMainMenu.OnCallSelectedCard += ShowCard;
        GuiManagerMainMenu.OnCallCardSelection += HideAllCards;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnCallSelectedCard -= ShowCard;
        GuiManagerMainMenu.OnCallCardSelection -= HideAllCards;
    }

    /// <summary>
    /// Runs after CardInstantiater has filled cards in its Awake, so no big card shows before one
    /// is chosen.
    /// </summary>
    private void Start()
    {
        HideAllCards();
    }

    private void ShowCard(int cardId)
    {
        for (int i = 0; i < cards.Length; i++)
        {
            SetCardVisible(cards[i], i == cardId);
        }
    }

    private void HideAllCards()
    {
        for (int i = 0; i < cards.Length; i++)
        {
            SetCardVisible(cards[i], false);
        }
    }

    /// <summary>
    /// A hidden card is also kept from catching clicks.
    /// </summary>
    private void SetCardVisible(GameObject card, bool visible)
    {
        CanvasGroup canvasGroup = card.GetComponent<CanvasGroup>();
        canvasGroup.alpha = visible ? 1f : 0f;
        canvasGroup.blocksRaycasts = visible;
    }
}
