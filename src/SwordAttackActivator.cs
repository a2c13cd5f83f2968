/*
 * Raises OnActivateSwordAttack once, the first time the player enters this trigger. Later entries
 * are ignored because _isActive is only ever set to true.
 */
using UnityEngine;
using System;

public class SwordAttackActivator : MonoBehaviour
{
    public static event Action OnActivateSwordAttack;

    private bool _isActive;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (!_isActive
            && col.CompareTag("Player"))
        {
            _isActive = true;
            if (OnActivateSwordAttack != null)
            {
                OnActivateSwordAttack();
            }
        }
    }
}
