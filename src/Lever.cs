/*
 * Turns player hits into a lever activation. Both hit messages call GetHit, which raises
 * OnActivateLever with this object's name as the id and plays the LeverActive animation. Each hit
 * raises the event again, and attackStrength is not used.
 */
using UnityEngine;
using System;

public class Lever : MonoBehaviour
{
    public static event Action<string> OnActivateLever;

    string id;

    //Hides
    SpriteAnimator _spriteAnimator;

    // Use this for initialization
    private void Awake()
    {
        _spriteAnimator = GetComponent<SpriteAnimator>();

        id = gameObject.name;
    }

    void GetHit()
    {
        if (OnActivateLever != null)
        {
            OnActivateLever(id);
        }

        _spriteAnimator.Play("LeverActive", false, 0);
    }

    public virtual void MsgGetHitByPlayer(int attackStrength)
    {
        GetHit();
    }

    public virtual void MsgGetHitByPlayerSpell(int attackStrength)
    {
        GetHit();
    }
}
