/*
 * Sets its Text in Start to a fixed prefix followed by the level number.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreLevelNameController : MonoBehaviour
{
	private void Start()
	{
		Text myText = GetComponent<Text>();
		myText.text = "关卡" + UnitySingleton<GameManager>.Instance.levelID.ToString();
	}
}
