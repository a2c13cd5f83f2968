using UnityEngine;
using System.Collections;

/// <summary>
/// Brief notice shown when a villager is found, faded out after 1.25 s.
/// </summary>
public class SavedPanelController : MonoBehaviour 
{
	private const float panelActiveDuration = 1.25f;
	private FadeCanvasGroup _fadeCanvasGroup;
	
	private void Awake()
	{
		//reference
		_fadeCanvasGroup = GetComponent<FadeCanvasGroup>();
		
		//start setting
		_fadeCanvasGroup.SetAlpha(0);
	}
	
	private void OnEnable()
	{
		GameManager.OnFoundVillager += BringPanelForward;
	}
	
	private void OnDisable()
	{
		GameManager.OnFoundVillager -= BringPanelForward;
	}
	
	//COROUTINE AND METHODS
	//DISMISS BACK TIMER
	private IEnumerator DismissBack()
	{
		yield return new WaitForSeconds(panelActiveDuration);
		PanelDismissBack();
	}
	
	//panel
	private void PanelDismissBack()
	{
		_fadeCanvasGroup.FadeOut(CustomEasing.EaseType.Linear, 0.5f);
	}
	
	private void BringPanelForward()
	{
		_fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 0.5f);
		
		// Started by name; a new find stops the earlier timer, so the panel stays its full time.
		StopCoroutine("DismissBack");
		StartCoroutine("DismissBack");
	}
}
