/*
 * Raises a static event with true when the player enters this trigger and false when the player
 * leaves. _isActive keeps either state from being sent twice in a row. An exit during game over is
 * ignored, which leaves the place marked as entered.
 */
using UnityEngine;
using System;

public class HiddenPlaceTrigger : MonoBehaviour
{
    public static event Action<bool> OnEnterHiddenPlace;
    
    private bool _isActive;
    
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player")
            && !_isActive)
        {
            _isActive = true;
            if (OnEnterHiddenPlace != null)
            {
                OnEnterHiddenPlace(true);
            }
        }
    }
    
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Player")
            && _isActive
            && !UnitySingleton<GameManager>.Instance.isGameOver)
        {
            _isActive = false;
            if (OnEnterHiddenPlace != null)
            {
                OnEnterHiddenPlace(false);
            }
        }
    }
}
