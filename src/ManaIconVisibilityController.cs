/*
 * Mirrors mana on up to four icons. Awake fills or empties them from the saved "FullManaOnStartup"
 * flag, OnGetMana refills every available slot, and OnUseMana empties the one at the current
 * manaCount. The fourth slot and its empty-frame icon appear only when GameManager's extraMana is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManaIconVisibilityController : MonoBehaviour {

    #region Variables

    public Image[] manaIcons = new Image[4];
    public Image extraManaEmptyIcon;

    private int maxManaCount
    {
        get
        {
            // The slot count is 4 with extraMana and 3 otherwise. GetMana loops over this many
            // icons, so the fourth stays hidden without the upgrade.
            return UnitySingleton<GameManager>.Instance.extraMana ? 4 : 3;
        }
    }

    #endregion

    #region Methods

    private void Awake()
    {
        bool isPlayerHasFullManaOnStartup = SaveData.GetBool("FullManaOnStartup", false);
        SetManaIconsActive(isPlayerHasFullManaOnStartup);
    }

    private void OnEnable()
    {
        GameManager.OnGetMana += GetMana;
        GameManager.OnUseMana += UseMana;
    }

    private void OnDisable()
    {
        GameManager.OnGetMana -= GetMana;
        GameManager.OnUseMana -= UseMana;
    }

    /// <summary>
    /// The fourth icon, at index 3, is only shown when that slot exists, the extraMana upgrade.
    /// </summary>
    private void SetManaIconsActive(bool isActive)
    {
        extraManaEmptyIcon.enabled = UnitySingleton<GameManager>.Instance.extraMana;

        for (int i = 0; i < manaIcons.Length; i++)
        {
            manaIcons[i].enabled = isActive;
            if (i == 3)
            {
                manaIcons[i].enabled = isActive && UnitySingleton<GameManager>.Instance.extraMana;
            }
        }
    }

    private void GetMana()
    {
        for (int i = 0; i < maxManaCount; i++)
        {
            manaIcons[i].enabled = true;
        }
    }

    private void UseMana()
    {
        int currentManaIconID = UnitySingleton<GameManager>.Instance.manaCount;
        // The index is manaCount after a use, so going from 3 to 2 hides manaIcons[2].
        manaIcons[currentManaIconID].enabled = false;
    }

    #endregion
}
