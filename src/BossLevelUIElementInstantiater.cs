/*
 * Adds three boss panels, a health bar, a defeat panel and a name panel, directly under the canvas
 * that the base Awake creates, after the shared HUD.
 */
using UnityEngine;

public class BossLevelUIElementInstantiater : IngameUIElementsInstantiater
{
    [Separator("Boss Panels")]
    public GameObject bossHealthBar;
    public GameObject bossDefeatPanel;
    public GameObject bossNamePanel;

    public override void Awake()
    {
        base.Awake();

        InstantiateBossPanels();
    }

    private void InstantiateBossPanels()
    {
        Instantiate(bossHealthBar, currentCanvas.transform, false);
        Instantiate(bossDefeatPanel, currentCanvas.transform, false);
        Instantiate(bossNamePanel, currentCanvas.transform, false);
    }
}
