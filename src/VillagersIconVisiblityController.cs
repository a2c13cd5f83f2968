/*
 * Shows villager icons in place of cage icons, filling slots from left to right. Each found
 * villager, whether saved or newly reported by OnFoundVillager, moves _savedVillagerCount on by
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class VillagersIconVisiblityController : MonoBehaviour {

    #region Variables

    public Image[] cageIcons = new Image[3];
    public Image[] villagersIcons = new Image[3];
    private int _savedVillagerCount;

    #endregion

    #region Methods

    private void Awake()
    {
        for (int i = 0; i < villagersIcons.Length; i++)
        {
            villagersIcons[i].enabled = false;
        }
    }

    private void OnEnable()
    {
        GameManager.OnFoundVillager += FoundVillager;
    }

    private void OnDisable()
    {
        GameManager.OnFoundVillager -= FoundVillager;
    }

    private void Start()
    {
        UnlockSavedVillagers();
    }

    private void UnlockSavedVillagers()
    {
        int savedVillagerCount = 0;

        for (int i = 0; i < 3; i++)
        {
            // Only the number of saved villagers counts, not which ones: with villagers 0 and 2
            // saved, slots 0 and 1 are filled. The villagers list must hold at least three
            // entries.
            savedVillagerCount += UnitySingleton<GameManager>.Instance.villagers[i].savedFoundVillager ? 1 : 0;
        }

        for (int i = 0; i < savedVillagerCount; i++)
        {
            FoundVillager();
        }
    }

    private void FoundVillager()
    {
        // Once _savedVillagerCount reaches the icon arrays' length, the next call throws
        // IndexOutOfRangeException.
        cageIcons[_savedVillagerCount].enabled = false;
        villagersIcons[_savedVillagerCount].enabled = true;

        _savedVillagerCount++;
    }

    #endregion
}
