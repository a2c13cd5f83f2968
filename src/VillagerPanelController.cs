/*
 * Shows one villager slot, chosen by villagerId, on the score screen. Start names it from
 * GameManager's villagers list, loads a villager prefab under villagerSpawnPoint and hides all its
 * sprites. It then shows the villager or a question mark, depending on whether that villager was
 * found in saved progress. At end of level the sprites are enabled, though still at zero alpha. An
 * OnSetVillagerActive event with a matching id unlocks the villager and makes it fully visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class VillagerPanelController : MonoBehaviour {

    #region Variables

    public int villagerId;
    public Image redPointIcon;
    public Image questionmarkIcon;
    public Text villagerName;
    public RectTransform villagerSpawnPoint;
    private GameObject _instantiatedVillager;
    private SpriteRenderer[] villagerSpriteRenderers;

    #endregion

    #region Methods

    void OnEnable()
    {
        GameManager.OnEndOfLevel += EndOfLevel;
        IngameScoremanager.OnSetVillagerActive += ActivateVillager;
    }

    private void OnDisable()
    {
        GameManager.OnEndOfLevel -= EndOfLevel;
        IngameScoremanager.OnSetVillagerActive -= ActivateVillager;
    }

    private void Start()
    {
        villagerName.text = UnitySingleton<GameManager>.Instance.villagers[villagerId].villagerName;
        _instantiatedVillager = InstantiateVillager();

        // Collected before SetVillagerState may deactivate the villager. GetComponentsInChildren
        // skips inactive objects by default, so this order matters.
        villagerSpriteRenderers = GetVillagersSpriteRenderer(_instantiatedVillager);

        SetVillagerState(UnitySingleton<GameManager>.Instance.villagers[villagerId].savedFoundVillager);
    }

    private GameObject InstantiateVillager()
    {
        // Loads from a Resources path built from the level prefix, the level id and villagerId. If
        // nothing is found, villagerPrefab is null and Instantiate fails.
        string path = "Villagers/" + UnitySingleton<GameManager>.Instance.levelPrefixName + "/Level_" + UnitySingleton<GameManager>.Instance.levelID + "_Villager_" + villagerId;
        GameObject villagerPrefab = Resources.Load(path) as GameObject;

        return Instantiate(villagerPrefab, villagerSpawnPoint, false);
    }

    private SpriteRenderer[] GetVillagersSpriteRenderer(GameObject targetObject)
    {
        SpriteRenderer[] renderers = targetObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (var s in renderers)
        {
            // Each sprite moves to layer 5, Unity's UI layer, and its sorting order rises by 3. It
            // also starts transparent and disabled, so nothing shows until one of the handlers
            // below enables it.
            s.sortingOrder += 3;
            s.gameObject.layer = 5;

            s.color = new Color(1, 1, 1, 0);
            s.enabled = false;
        }

        return renderers;
    }

    private void SetVillagerState(bool isUnlocked)
    {
        _instantiatedVillager.SetActive(isUnlocked);
        redPointIcon.enabled = isUnlocked;
        questionmarkIcon.enabled = !isUnlocked;
    }

    private void EndOfLevel()
    {
        for (int i = 0; i < villagerSpriteRenderers.Length; i++)
        {
            villagerSpriteRenderers[i].enabled = true;
        }
    }

    private void ActivateVillager(int id)
    {
        // The activeInHierarchy check makes a repeated event for an already unlocked villager do
        // nothing. Unlike EndOfLevel, this also sets the colour to opaque white.
        if (villagerId == id && !_instantiatedVillager.activeInHierarchy)
        {
            SetVillagerState(true);
            for (int i = 0; i < villagerSpriteRenderers.Length; i++)
            {
                villagerSpriteRenderers[i].enabled = true;
                villagerSpriteRenderers[i].color = Color.white;
            }
        }
    }

    #endregion
}
