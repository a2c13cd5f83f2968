/*
 * Fades in a defeat banner naming the current boss when BossManager signals the end of a boss
 * level; the text is set in Start and stays hidden until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossDefeatPanelController : MonoBehaviour 
{
	private FadeCanvasGroup _fadeCanvasGroup;
	public Text defeatText;

	private string[] bossNames = {
		"贝特",
		"古莫卡",
		"博尔扎达尔"
	};

	private void Awake()
	{
		_fadeCanvasGroup = GetComponent<FadeCanvasGroup>();
		_fadeCanvasGroup.SetAlpha(0);
	}

	private void OnEnable()
	{
		BossManager.OnEndOfBossLevel += EndOfBossLevel;
	}

	private void OnDisable()
	{
		BossManager.OnEndOfBossLevel -= EndOfBossLevel;
	}

	private void Start()
	{
		// levelID 1 picks the first name, so only levels 1 to 3 have an entry here.
		string bossName = bossNames[UnitySingleton<GameManager>.Instance.levelID - 1].ToUpper();
		defeatText.text = "!!! " + bossName + " 被击败 !!!";
	}

	private void EndOfBossLevel()
	{
		_fadeCanvasGroup.FadeIn(CustomEasing.EaseType.Linear, 1);
	}
}
