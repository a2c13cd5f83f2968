/*
 * Brings the assigned tutorial panel forward when any collider enters the trigger and sends it
 * back when one leaves. With no panel assigned, nothing happens.
 */
using UnityEngine;

public class TutorialSign : MonoBehaviour
{
    public TutorialPanelController tutorialPanelController;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (tutorialPanelController != null)
        {
            tutorialPanelController.BringInForward();
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (tutorialPanelController != null)
        {
            tutorialPanelController.DismissBack();
        }
    }
}
