using UnityEngine;
using System;

/// <summary>
/// An enemy (or a challenge sack) that takes sword and spell hits, shows its health bar on each
/// hit and dies at 0.
/// </summary>
public class EnemyHealth : MonoBehaviour
{
    public static event Action OnEnemyDie;

    public int health;

    EnemiesHealthBar _healthBar;

    private void Awake()
    {
        _healthBar = GetComponentInChildren<EnemiesHealthBar>();
    }

    /// <summary>
    /// An enemy already at 0 is on its way out and takes no more hits, so it dies only once.
    /// </summary>
    void GetHit(int attackStrength)
    {
        if (health <= 0)
        {
            return;
        }

        health -= attackStrength;

        if (_healthBar != null)
        {
            _healthBar.DecreaseHealthBar();
        }

        if (health <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        if (OnEnemyDie != null)
        {
            OnEnemyDie();
        }

        Destroy(gameObject);
    }

    public void MsgGetHitByPlayer(int attackStrength)
    {
        GetHit(attackStrength);
    }

    public void MsgGetHitByPlayerSpell(int attackStrength)
    {
        GetHit(attackStrength);
    }
}
