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
        int savedVillagerCount = GameManager.SavedVillagerCount();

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
}
