/*
 * Keeps the life icons in step with GameManager's lifeCount by reacting to its decrease, increase
 * and extra-life events. Awake shows the one-time extra life icon only if that life is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeIconVisibilityController : MonoBehaviour
{
    #region Variables

    public Image[] lifeIcons = new Image[3];
    public Image extraOneTimeLifeIcon;

    #endregion

    #region Methods

    private void Awake()
    {
        extraOneTimeLifeIcon.enabled = UnitySingleton<GameManager>.Instance.extraOneTimeLife;
    }

    private void OnEnable()
    {
        GameManager.OnDecreaseLifeCount += DecreaseLifeCount;
        GameManager.OnIncreaseLifeCount += IncreaseLifeCount;
        GameManager.OnUseExtraLife += UseExtraLife;
    }

    private void OnDisable()
    {
        GameManager.OnDecreaseLifeCount -= DecreaseLifeCount;
        GameManager.OnIncreaseLifeCount -= IncreaseLifeCount;
        GameManager.OnUseExtraLife -= UseExtraLife;
    }

    private void DecreaseLifeCount()
    {
        // The count is used directly as the index, so lifeCount must already be lowered. With 2
        // lives left, lifeIcons[2], the third icon, is hidden.
        int currentLifeIconID = UnitySingleton<GameManager>.Instance.lifeCount;
        lifeIcons[currentLifeIconID].enabled = false;
    }

    private void IncreaseLifeCount()
    {
        // After an increase to 3, index 2 is shown again. A count of 0 here would give index -1
        // and throw.
        int currentLifeIconID = UnitySingleton<GameManager>.Instance.lifeCount - 1;
        lifeIcons[currentLifeIconID].enabled = true;
    }

    private void UseExtraLife()
    {
        extraOneTimeLifeIcon.enabled = false;
    }

    #endregion
}
