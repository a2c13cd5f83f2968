/*
 * Runs the end-of-level score reveal for challenge levels by raising static events in a timed
 * order that panel controllers listen to. At level end it plays a sound and dims the screen. After
 * 1.5 seconds it opens the score panel and reveals each achieved stopwatch 0.6 seconds apart.
 * Finally it shows the menu buttons and unlocks the controller buttons. On time-out it only dims
 * the screen and shows the time-out panel.
 */
using UnityEngine;
using System.Collections;

public class ChallangeScoremanager : MonoBehaviour 
{
    public static event System.Action OnCallScoreBlackPanel;
	public static event System.Action OnCallMainScorePanel;
	public static event System.Action<int> OnSetStopwatchActive;
    public static event System.Action OnCallMenuButtonPanel;
    public static event System.Action OnCallTimeoutPanel;
	
	//sfx
	private AudioClip _sfxEndOfLevel;
	private AudioClip _sfxPanelMove;
	/// <summary>
	/// One clip per stopwatch slot; the index matches the argument sent with OnSetStopwatchActive.
	/// </summary>
	private AudioClip[] _sfxStopwatch = new AudioClip[3];
	
	private void Awake()
	{
		ParentToSelectedObject.ParentToObjectWithTag(transform, "Managers");
		
		//load
		_sfxEndOfLevel = Resources.Load("Audio/InGame/sfxChallengeEndOfLevel") as AudioClip;
		
		//load
		_sfxStopwatch[0] = Resources.Load("Audio/InGame/sfxStopWatch_1") as AudioClip;
		_sfxStopwatch[1] = Resources.Load("Audio/InGame/sfxStopWatch_2") as AudioClip;
		_sfxStopwatch[2] = Resources.Load("Audio/InGame/sfxStopWatch_3") as AudioClip;
		
		//load
		_sfxPanelMove = Resources.Load("Audio/InGame/sfxPanelMove") as AudioClip;
	}
	
	private void OnEnable()
	{
		GameManager.OnEndOfLevel += EndOfLevel;
		TimeLevelManager.OnTimeOut += TimeOut;
	}
	
	private void OnDisable()
	{
		GameManager.OnEndOfLevel -= EndOfLevel;
		TimeLevelManager.OnTimeOut -= TimeOut;
	}
	
	/// <summary>
	/// Timing example: with all three stopwatches achieved, the buttons appear 1.5 + 3 × 0.6 + 0.5
	/// = 3.8 seconds after the black panel.
	/// </summary>
	private IEnumerator ScoreSequence()
	{
        //sfx
        if (_sfxEndOfLevel != null)
		{
			UnitySingleton<AudioManager>.Instance.PlayOneShot(_sfxEndOfLevel);
		}

        if (OnCallScoreBlackPanel != null)
        {
            OnCallScoreBlackPanel();
        }

        yield return new WaitForSeconds(1.5f);
		
		//triggerpanel //action
		if (OnCallMainScorePanel != null)
		{
			OnCallMainScorePanel();
		}

		//stopwatch
		for(int i = 0; i < 3; i++)
		{
			// Unachieved stopwatches are skipped without any wait, so the reveal spends time only
			// on the ones earned.
			if (UnitySingleton<TimeLevelManager>.Instance.achievedStopWatch[i])
			{
				yield return new WaitForSeconds(0.6f);
				
				//trigger item //action
				if (OnSetStopwatchActive != null)
				{
					OnSetStopwatchActive(i);
				}
				
				//sfx
				if (_sfxStopwatch[i] != null)
				{
					UnitySingleton<AudioManager>.Instance.PlayOneShot(_sfxStopwatch[i]);
				}
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		//buttonpanel fade in //action
		if (OnCallMenuButtonPanel != null)
		{
			OnCallMenuButtonPanel();
		}
		
		//sfx
		if (_sfxPanelMove != null)
		{
			UnitySingleton<AudioManager>.Instance.PlayOneShot(_sfxPanelMove);
		}
		
		// Set last, so the controller buttons stay locked until the button panel is shown.
		UnitySingleton<GuiManager>.Instance.canUseControllerButtons = true;
	}
	
	private void EndOfLevel()
	{
		StartCoroutine(ScoreSequence());
	}

	//timeout
	private void TimeOut()
	{
		// Raises no score or button events and leaves the controller buttons as they are.
		if (OnCallScoreBlackPanel != null)
		{
			OnCallScoreBlackPanel();
		}

		if (OnCallTimeoutPanel != null)
		{
			OnCallTimeoutPanel();
		}
	}
}
