/*
 * Writes the current boss name into a banner on Awake and starts fading the banner out in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossNamePanelController : MonoBehaviour 
{
	private FadeCanvasGroup _fadeCanvasGroup;
	public Text bossName;

	private string[] bossNames = {
		"Beethor",
		"Gomoku",
		"Borzandar"
	};
	
	private void Awake()
	{
		_fadeCanvasGroup = GetComponent<FadeCanvasGroup>();

		// Same indexing as the defeat panel: levelID 1 to 3 maps to entries 0 to 2.
		string displayName = bossNames[UnitySingleton<GameManager>.Instance.levelID - 1].ToUpper();
		bossName.text = "!!! " + displayName + " !!!";
	}
	
	private void Start()
	{
		_fadeCanvasGroup.FadeOut(CustomEasing.EaseType.Linear, 1, 2);
	}
}
