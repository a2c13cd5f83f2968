using UnityEngine;
using System;

/// <summary>
/// The boss's health. Sword and spell hits arrive as the same messages a lever gets; every hit
/// takes a fixed 10, whatever the attack strength.
/// </summary>
public class BossHealth : MonoBehaviour
{
    public static event Action OnDecreaseBossHealth;

    /// <summary>
    /// Matches the 10 per hit the boss health bar counts.
    /// </summary>
    const int damagePerHit = 10;

    /// <summary>
    /// Full health; set by the scene and read by the health bar as its maximum.
    /// </summary>
    public int health;

    public int currentHealth
    {
        get { return Mathf.Max(0, health - _damageTaken); }
    }

    private int _damageTaken;

    /// <summary>
    /// A boss already at 0 takes no more hits.
    /// </summary>
    void GetHit()
    {
        if (currentHealth <= 0)
        {
            return;
        }

        _damageTaken += damagePerHit;

        if (OnDecreaseBossHealth != null)
        {
            OnDecreaseBossHealth();
        }
    }

    public void MsgGetHitByPlayer(int attackStrength)
    {
        GetHit();
    }

    public void MsgGetHitByPlayerSpell(int attackStrength)
    {
        GetHit();
    }
}
