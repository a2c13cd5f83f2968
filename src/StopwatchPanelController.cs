/*
 * Shows one stopwatch icon. Its saved achieved state decides the icon in Start, and the challenge
 * score sequence turns it on when its index comes up.
 */
using UnityEngine;
using UnityEngine.UI;

public class StopwatchPanelController : MonoBehaviour 
{
	/// <summary>
	/// Used as the index into savedAchievedStopWatch and as the value matched against the event
	/// argument, so each slot needs its own id.
	/// </summary>
	public int id;
    public Image stopwatchIcon;

	private void OnEnable()
	{
		ChallangeScoremanager.OnSetStopwatchActive += ActivateStopWatch;
	}
	
	private void OnDisable()
	{
		ChallangeScoremanager.OnSetStopwatchActive -= ActivateStopWatch;
	}

    private void Start()
    {
        //load save achieved
        stopwatchIcon.enabled = UnitySingleton<TimeLevelManager>.Instance.savedAchievedStopWatch[id];
    }

    private void ActivateStopWatch(int stopwatchId)
    {
        if (stopwatchId == id)
        {
            stopwatchIcon.enabled = true;
        }
    }
}
