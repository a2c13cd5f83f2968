/*
 * Builds the card selection screen. It shuffles the small card prefabs with a seed kept in save
 * data and instantiates them into a two-row grid with arrow navigation. It then instantiates the
 * big cards in their original order and hands them to the BigCardPanelController. cardsSmall and
 * cardsBig need ten entries each, and the panel's cards array must hold ten.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardInstantiater : MonoBehaviour
{
    public GameObject[] cardsSmall = new GameObject[10];
	public GameObject[] cardsBig = new GameObject[10];

    public RectTransform cardGridPanel;
	public RectTransform bigCardMainPanel;

    void Awake()
    {
        RandomizeArray(cardsSmall);

        Selectable[] smallCardSelectables = new Selectable[10];

        for (int i = 0; i < 10; ++i)
        {
            GameObject smallCardObject = Instantiate(cardsSmall[i], cardGridPanel);
            // Keeps the prefab name instead of the name Unity gives the clone.
            smallCardObject.name = cardsSmall[i].name;
            
            // The first card after shuffling gets the focus component, and its prefab name is
            // saved as FirstCardToHover.
            if (i == 0)
            {
                smallCardObject.AddComponent<FirstCardButtonFocus>();
                SaveData.SetString("FirstCardToHover", cardsSmall[i].name);
            }
            
            smallCardSelectables[i] = smallCardObject.GetComponent<Selectable>();
        }

        // Same two-by-five grid as the level buttons: no right link at 4 and 9, no left link at 0
        // and 5, down from the top row and up from the bottom row.
        for (int i = 0; i < smallCardSelectables.Length; ++i)
        {
            Navigation navigation = smallCardSelectables[i].navigation;
            
            if (i != 4 && i != 9)
                navigation.selectOnRight = smallCardSelectables[i+1];
            
            if (i != 0 && i != 5)
                navigation.selectOnLeft = smallCardSelectables[i-1];
            
            if (i < 5)
                navigation.selectOnDown = smallCardSelectables[i+5];
            
            if (i > 4)
                navigation.selectOnUp = smallCardSelectables[i-5];

            smallCardSelectables[i].navigation = navigation;
        }

        GameObject[] bigCards = new GameObject[10];
        for (int i = 0; i < bigCards.Length; ++i)
        {
            bigCards[i] = Instantiate(cardsBig[i], bigCardMainPanel);
            // Big cards are named by index, CardBig_0 to CardBig_9, whatever the shuffle did.
            bigCards[i].name = "CardBig_" + i;
        }
        
        BigCardPanelController bigCardPanelController = bigCardMainPanel.GetComponent<BigCardPanelController>();
        for (int i = 0; i < bigCards.Length; ++i)
        {
            bigCardPanelController.cards[i] = bigCards[i];
        }
    }

    void RandomizeArray(GameObject[] array)
    {
        // 0 means no seed is saved yet. A new seed is drawn from 1 to 998, because the integer
        // Random.Range excludes its upper bound, and is then stored.
        int seedNumber = SaveData.GetInt("SeedNumber", 0);
        if (seedNumber == 0)
        {
            seedNumber = Random.Range(1, 999);
            SaveData.SetInt("SeedNumber", seedNumber, true);
        }
        
        // Seeding once with the saved seed gives the same order each run.
        Random.InitState(seedNumber);
        for (int i = array.Length - 1; i > 0; --i)
        {
            int swapIndex = Random.Range(0, i);
            GameObject temp = array[i];
            array[i] = array[swapIndex];
            array[swapIndex] = temp;
        }
    }
}
