/*
 * Raises OnActivateSpellAttack the first time the player enters this trigger. _isActive stays set
 * afterwards, so later entries do nothing.
 */
using UnityEngine;
using System;

public class SpellAttackActivator : MonoBehaviour
{
    public static event Action OnActivateSpellAttack;
        
    private bool _isActive;
    
    void OnTriggerEnter2D(Collider2D col)
    {
        if (!_isActive
            && col.CompareTag("Player"))
        {
            _isActive = true;
            if (OnActivateSpellAttack != null)
            {
                OnActivateSpellAttack();
            }
        }
    }
}
