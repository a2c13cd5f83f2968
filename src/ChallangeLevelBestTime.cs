/*
 * When the level ends, shows the best time from TimeLevelManager, cut to two decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallangeLevelBestTime : MonoBehaviour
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
		// Floors rather than rounds: 12.347 becomes 1234.7, is floored to 1234, then shows as
		// 12.34.
		_text.text = (Mathf.Floor(UnitySingleton<TimeLevelManager>.Instance.bestTime * 100)/100).ToString() + "''";
	}
}
