/*
 * Builds the adventure level's extra UI on top of the shared HUD. After the base Awake has made
 * the canvas, it adds a saved panel, a score panel with its background and child panels, a row of
 * score menu buttons, a card information panel and a score manager object. Each UI prefab is
 * parented under currentCanvas with worldPositionStays false, so every copy keeps its prefab's
 * local layout. The score manager is instantiated with no parent.
 */
using UnityEngine;

public class AdventureLevelUIElementInstantiater : IngameUIElementsInstantiater {

    [Separator("Saved Panel")]
    public GameObject savedPanel;

    [Separator("Score Panel")]
    public GameObject scorePanel;
    public GameObject scoreBackground;
    public GameObject[] villagerPanels;
    public GameObject chestPanel;
    public GameObject levelNamePanel;
    public GameObject coinsPanel;

    [Separator("Score Menu Buttons")]
    public GameObject scoreMenuButtonPanel;
    public GameObject scoreMenuHomeButton;
    public GameObject scoreMenuRestartButton;
    public GameObject scoreMenunextlevelButton;

    [Separator("Card Information Panel")]
    public GameObject cardInformationPanel;

    [Separator("Score Manager")]
    public GameObject ingameScoreManager;

    public override void Awake()
    {
        // base.Awake must run first because it sets currentCanvas, which every method below
        // parents to.
        base.Awake();

        InstantiateSavedPanel();
        InstantiateScorePanel();
        InstantiateScoreMenuButtonsPanel();
        InstantiateCardInformationPanel();
        InstantiateIngameScoreManager();
    }

    private void InstantiateSavedPanel()
    {
        Instantiate(savedPanel, currentCanvas.transform, false);
    }

    private void InstantiateScorePanel()
    {
        GameObject target = Instantiate(scorePanel, currentCanvas.transform, false);

        Instantiate(scoreBackground, target.transform, false);
        // Exactly three villager panels are read, at indices 0 to 2. villagerPanels needs at least
        // three entries or this throws IndexOutOfRangeException; any further entries are ignored.
        Instantiate(villagerPanels[0], target.transform, false);
        Instantiate(villagerPanels[1], target.transform, false);
        Instantiate(villagerPanels[2], target.transform, false);
        Instantiate(chestPanel, target.transform, false);
        Instantiate(levelNamePanel, target.transform, false);
        Instantiate(coinsPanel, target.transform, false);
    }

    private void InstantiateScoreMenuButtonsPanel()
    {
        GameObject target = Instantiate(scoreMenuButtonPanel, currentCanvas.transform, false);

        Instantiate(scoreMenuHomeButton, target.transform, false);
        Instantiate(scoreMenuRestartButton, target.transform, false);
        Instantiate(scoreMenunextlevelButton, target.transform, false);
    }

    private void InstantiateCardInformationPanel()
    {
        Instantiate(cardInformationPanel, currentCanvas.transform, false);
    }

    private void InstantiateIngameScoreManager()
    {
        Instantiate(ingameScoreManager);
    }
}
