/*
 * Shows the time of the run just finished when the level ends, cut down to hundredths with a ''
 * suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallangeLevelCurrentTime : MonoBehaviour
{
	private Text _text;

	private void Awake()
	{
		_text = GetComponent<Text>();
	}

	private void OnEnable()
	{
		GameManager.OnEndOfLevel += EndOfLevel;
	}
	
	private void OnDisable()
	{
		GameManager.OnEndOfLevel -= EndOfLevel;
	}
	
	private void EndOfLevel()
	{
		// Flooring after scaling by 100 drops the digits past hundredths, so 8.999 shows as 8.99,
		// not 9.
		_text.text = (Mathf.Floor(UnitySingleton<TimeLevelManager>.Instance.currentTime * 100)/100).ToString() + "''";
	}
}
