/*
 * Builds the challenge level's extra UI after the shared HUD: a score panel with a background and
 * three stopwatch panels, the score menu buttons, an information panel, a timeout panel and an
 * unparented score manager. Panels go under currentCanvas with worldPositionStays false, so they
 * keep their prefab layout. The call order sets sibling order, so later panels draw over earlier
 * ones.
 */
using UnityEngine;


public class ChallangeLevelUIElementInstantiater : IngameUIElementsInstantiater
{

    [Separator("Score Panel")]
    public GameObject scorePanel;
    public GameObject scoreBackground;
    public GameObject[] stopwatchPanels;

    [Separator("Score Menu Buttons")]
    public GameObject scoreMenuButtonPanel;
    public GameObject scoreMenuHomeButton;
    public GameObject scoreMenuRestartButton;
    public GameObject scoreMenunextlevelButton;

    [Separator("Challange Information Panel")]
    public GameObject challangeInformationPanel;

    [Separator("Challange Information Panel")]
    public GameObject timeOutPanel;

    [Separator("Score Manager")]
    public GameObject ingameChallangeScoreManager;

    public override void Awake()
    {
        // base.Awake has to come first, since it creates currentCanvas.
        base.Awake();

        InstantiateScorePanel();
        InstantiateScoreMenuButtonsPanel();
        InstantiateInformationPanel();
        InstantiateTimeoutPanel();
        InstantiateIngameScoreManager();
    }

    private void InstantiateScorePanel()
    {
        GameObject target = Instantiate(scorePanel, currentCanvas.transform, false);

        Instantiate(scoreBackground, target.transform, false);
        // stopwatchPanels must hold at least three prefabs; only indices 0 to 2 are used.
        Instantiate(stopwatchPanels[0], target.transform, false);
        Instantiate(stopwatchPanels[1], target.transform, false);
        Instantiate(stopwatchPanels[2], target.transform, false);
  }

    private void InstantiateScoreMenuButtonsPanel()
    {
        GameObject target = Instantiate(scoreMenuButtonPanel, currentCanvas.transform, false);

        Instantiate(scoreMenuHomeButton, target.transform, false);
        Instantiate(scoreMenuRestartButton, target.transform, false);
        Instantiate(scoreMenunextlevelButton, target.transform, false);
    }

    private void InstantiateInformationPanel()
    {
        Instantiate(challangeInformationPanel, currentCanvas.transform, false);
    }

    private void InstantiateTimeoutPanel()
    {
        Instantiate(timeOutPanel, currentCanvas.transform, false);
    }

    private void InstantiateIngameScoreManager()
    {
        // Instantiated with no parent, so the manager ends up at the scene root rather than inside
        // the canvas.
        Instantiate(ingameChallangeScoreManager);
    }
}
