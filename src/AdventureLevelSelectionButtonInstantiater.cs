/*
 * Builds the adventure level selection screens for three worlds from save flags. For each world it
 * places a locked or unlocked boss button in that world's main panel and ten locked or unlocked
 * level buttons in its grid panel. It then sets each controller's values and wires gamepad
 * navigation between the buttons. worldButtonGridPanels and worldButtonMainPanels are indexed by
 * world 0 to 2, so each needs at least three entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdventureLevelSelectionButtonInstantiater : MonoBehaviour
{
    public GameObject adventureLevelUnlockedButton;
    public GameObject adventureLevelLockedButton;
    public GameObject bossLockedButton;
    public GameObject bossUnlockedButton;

    public RectTransform[] worldButtonGridPanels;
    public RectTransform[] worldButtonMainPanels;

    void Awake () 
    {
        for (int i = 0; i < 3; ++i)
        {
            string bossLevelKey = "BossLevel_" + (i + 1);
            bool isBossUnlocked = SaveData.GetBool(bossLevelKey);

            GameObject bossButton = isBossUnlocked ? this.bossUnlockedButton : this.bossLockedButton;
            GameObject instantiatedBossButton = Instantiate(bossButton, worldButtonMainPanels[i]);
            // The controller is looked up with GetComponentInChildren, but the Selectable is taken
            // from the prefab root, so the root must carry the Selectable.
            AdventureBossLevelButtonController bossScript = instantiatedBossButton.GetComponentInChildren<AdventureBossLevelButtonController>();
            bossScript.levelId = i +1;
            bossScript.isUnlocked = isBossUnlocked;
            Selectable bossSelectable = instantiatedBossButton.GetComponent<Selectable>();
            Selectable[] normalSelectables = new Selectable[10];
            
            GameObject[] instantiatedLevelButtons = new GameObject[10];
            string prefixName = "World" + (i+1) + "_";
            
            for (int j = 1; j < 11; ++j)
            {
                string levelKey = prefixName + j;
                // Level keys look like World2_7; World1_1 counts as unlocked even without a saved
                // flag, so a fresh save always has one playable level.
                bool isLevelUnlocked = (SaveData.GetBool(levelKey) || (prefixName == "World1_" && j == 1));
                
                GameObject levelButton = isLevelUnlocked ? this.adventureLevelUnlockedButton : this.adventureLevelLockedButton;
                // The index is j-1 because levels are numbered 1 to 10.
                instantiatedLevelButtons[j-1] = Instantiate(levelButton, worldButtonGridPanels[i]);
                AdventureLevelButtonController script = instantiatedLevelButtons[j-1].GetComponentInChildren<AdventureLevelButtonController>();
                script.levelId = j;
                script.isUnlocked = isLevelUnlocked;
                script.levelPrefixName = prefixName;

                normalSelectables[j-1] = instantiatedLevelButtons[j-1].GetComponent<Selectable>();
                
                // Only each world's first level button gets the focus component for its world, so
                // only level 1 reacts to that world's level event.
                if (j == 1)
                {
                    if (i == 0)
                    {
                        instantiatedLevelButtons[j-1].AddComponent<World1LevelSelectionButtonFocus>();
                    }
                    else if (i == 1)
                    {
                        instantiatedLevelButtons[j-1].AddComponent<World2LevelSelectionButtonFocus>();
                    }
                    else if (i == 2)
                    {
                        instantiatedLevelButtons[j-1].AddComponent<World3LevelSelectionButtonFocus>();
                    }
                }
            }
            
            AssignNavigationSelectables(normalSelectables, bossSelectable);
        }
    }
    
    /// <summary>
    /// Treats the ten selectables as a grid of two rows of five, indices 0-4 on top and 5-9 below,
    /// and links arrow navigation between them. Ten entries keep i+1 and i+5 in range.
    /// </summary>
    private void AssignNavigationSelectables(Selectable[] normalLevelSelectables, Selectable bossLevelSelectable)
    {
        for (int i = 0; i < normalLevelSelectables.Length; ++i)
        {
            Navigation navigation = normalLevelSelectables[i].navigation;
            
            // Row ends 4 and 9 get no right link and row starts 0 and 5 get no left link; those
            // directions keep the values copied from the selectable.
            if (i != 4 && i != 9)
                navigation.selectOnRight = normalLevelSelectables[i+1];
            
            if (i != 0 && i != 5)
                navigation.selectOnLeft = normalLevelSelectables[i-1];
            
            // Example: i=3 goes right to 4, left to 2 and down to 8; i=8 goes right to 9, left to
            // 7, up to 3 and down to the boss.
            if (i < 5)
                navigation.selectOnDown = normalLevelSelectables[i+5];
            
            if (i > 4)
            {
                navigation.selectOnDown = bossLevelSelectable;
                navigation.selectOnUp = normalLevelSelectables[i-5];
            }

            normalLevelSelectables[i].navigation = navigation;
        }
        
        Navigation bossSelectableNavigation = bossLevelSelectable.navigation;
        // Up from the boss leads to index 7, the middle of the bottom row.
        bossSelectableNavigation.selectOnUp = normalLevelSelectables[7];
        bossLevelSelectable.navigation = bossSelectableNavigation;
    }
}
