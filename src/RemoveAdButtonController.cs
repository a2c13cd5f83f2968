/*
 * Destroys this button's GameObject when ad-free mode is already unlocked at Start, or later when
 * IAPManager raises UnlockedAdFreeMode.
 */
using UnityEngine;

public class RemoveAdButtonController: MonoBehaviour
{
    private void OnEnable()
    {
        IAPManager.UnlockedAdFreeMode += DisableButton;
    }

    private void OnDisable()
    {
        IAPManager.UnlockedAdFreeMode -= DisableButton;
    }
    
    private void Start()
    {
        if (IAPManager.hasAdFreeModeUnlocked)
        {
            DisableButton();
        }
    }
    
    private void DisableButton()
    {
        Destroy(gameObject);
    }
}
