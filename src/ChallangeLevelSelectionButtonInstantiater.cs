using UnityEngine;

/// <summary>
/// Builds the nine challenge level buttons from one prefab. A level is unlocked once the villagers
/// saved over all adventure levels reach its target.
/// </summary>
public class ChallangeLevelSelectionButtonInstantiater : MonoBehaviour
{
    public GameObject challangeLevelButton;

    public RectTransform challangeButtonGridPanel;

    void Awake()
    {
        int savedVillagerCount = CountSavedVillagers();

        for (int i = 1; i < 10; ++i)
        {
            GameObject instantiatedButton = Instantiate(challangeLevelButton, challangeButtonGridPanel);
            ChallangeLevelButtonsController script = instantiatedButton.GetComponentInChildren<ChallangeLevelButtonsController>();
            // levelID first, as targetValue is worked out from it.
            script.levelID = i;
            script.isUnlocked = savedVillagerCount >= script.targetValue;

            // The first level's button is the one selected when the challenge screen opens.
            if (i == 1)
            {
                instantiatedButton.AddComponent<ChallangeLevelSelectionFirstButtonFocus>();
            }
        }
    }

    /// <summary>
    /// Counts the saved villager flags of three worlds, ten levels and three villagers each, 90 in
    /// all, for example "Found_World2_Level_7_Villager_1".
    /// </summary>
    private int CountSavedVillagers()
    {
        int savedVillagerCount = 0;

        for (int w = 1; w < 4; ++w)
        {
            for (int l = 1; l < 11; ++l)
            {
                for (int v = 0; v < 3; ++v)
                {
                    if (SaveData.GetBool("Found_World" + w + "_Level_" + l + "_Villager_" + v))
                    {
                        savedVillagerCount++;
                    }
                }
            }
        }

        return savedVillagerCount;
    }
}
