/*
 * Clears this button's right navigation once the ad-free save flag is set, copying and reassigning
 * the Navigation struct.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementButtonNavigation : MonoBehaviour
{
	private void Awake()
	{
		Button button = GetComponent<Button>();
		if (SaveData.GetBool("HasUnlockedADFreeMode"))
		{
			Navigation navigation = button.navigation;
                    navigation.selectOnRight = null;
			button.navigation = navigation;
		}
	}
}
