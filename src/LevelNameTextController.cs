/*
 * Sets its Text to the level number in Start; e.g. levelID 3 gives "- LEVEL  3 -".
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNameTextController : MonoBehaviour
{
	private void Start()
	{
		Text myText = GetComponent<Text>();
		myText.text = "- LEVEL  " + UnitySingleton<GameManager>.Instance.levelID.ToString() + " -";
	}
}
