using UnityEngine;
using System;

/// <summary>
/// A box or vase that breaks on the first sword or spell hit.
/// </summary>
public class BoxesAndVasesDestroy : MonoBehaviour
{
    public static event Action OnDestroyBoxesAndVases;

    /// <summary>
    /// Destroy takes effect at the end of the frame, so a second hit in the same frame must not
    /// count another break.
    /// </summary>
    bool _isBroken;

    void Break()
    {
        if (_isBroken)
        {
            return;
        }

        _isBroken = true;

        if (OnDestroyBoxesAndVases != null)
        {
            OnDestroyBoxesAndVases();
        }

        Destroy(gameObject);
    }

    public void MsgGetHitByPlayer(int attackStrength)
    {
        Break();
    }

    public void MsgGetHitByPlayerSpell(int attackStrength)
    {
        Break();
    }
}
