/*
 * Hides the key icon at Awake, shows it when CollectKey raises OnPlayerHasTakeTheKey and hides it
 * again when Door raises OnPlayerHasUsedTheKey. The handlers are subscribed only while the
 * component is enabled, so events raised while it is disabled are missed.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyIconVisibilityController : MonoBehaviour
{

    #region Variables

    public Image keyIcon;

    #endregion

    #region Methods

    private void Awake()
    {
        SetKeyIconActive(false);
    }

    private void OnEnable()
    {
        CollectKey.OnPlayerHasTakeTheKey += GetKey;
        Door.OnPlayerHasUsedTheKey += UseKey;
    }

    private void OnDisable()
    {
        CollectKey.OnPlayerHasTakeTheKey -= GetKey;
        Door.OnPlayerHasUsedTheKey -= UseKey;
    }

    private void SetKeyIconActive(bool isActive)
    {
        keyIcon.enabled = isActive;
    }

    private void GetKey()
    {
        SetKeyIconActive(true);
    }

    private void UseKey()
    {
        SetKeyIconActive(false);
    }

    #endregion
}
