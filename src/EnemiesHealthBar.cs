/*
 * Shows an enemy health bar that appears on each hit and fades away once hits stop.
 * DecreaseHealthBar fades the child sprites in, shrinks redBar by decreaseStep and restarts the
 * CheckTime timer. CheckTime hides the sprites again one second after the last hit. Start must run
 * first, since it fills the renderer array that the other methods use.
 */
using UnityEngine;
using System.Collections;

public class EnemiesHealthBar : MonoBehaviour
{
    
    public Transform redBar;

    public int health;
    
    /// <summary>
    /// Width taken off per hit. health/10 is integer division, so health 50 gives 1/5 = 0.2 and
    /// five hits reach zero width, and health 55 gives the same step.
    /// </summary>
    public float decreaseStep
    {
        get
        {
            return 1f / (health / 10);
        }
    }
    
    SpriteRenderer[] _spriteRenderers;
    Vector3 _localScale = Vector3.one;
    float _lastActivateTime;
    float _timeToFadeOut = 1f;
    
    void Start()
    {
        _spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < _spriteRenderers.Length; i++)
        {
            Color targetColor = _spriteRenderers[i].color;
            targetColor.a = 0f;
            _spriteRenderers[i].color = targetColor;
            _spriteRenderers[i].enabled = false;
        }
    }
    
    public void DecreaseHealthBar()
    {
        // CheckTime is started by name below, so stopping it by name cancels a pending fade-out
        // and lets each hit restart the one-second wait.
        StopCoroutine("CheckTime");
        
        for (int i = 0; i < _spriteRenderers.Length; i++)
        {
            _spriteRenderers[i].enabled = true;
        }

        StartCoroutine(SpriteFade.FadeAlphaTo(
            _spriteRenderers, 
            1f, 
            0.2f,
            false,
            InterpolationType.Hermite));
        
        _lastActivateTime = Time.time;
        
        _localScale.x -= decreaseStep;
        redBar.localScale = _localScale;

        StartCoroutine("CheckTime");
    }

    public void ResetHealthBar()
    {
        // Restores the stored scale to full width, so the next decrease starts again from 1.
        _localScale = Vector3.one;
    }
    
    IEnumerator CheckTime()
    {
        while (Time.time - _lastActivateTime < _timeToFadeOut)
        {
            yield return null;
        }
        
        StartCoroutine(SpriteFade.FadeAlphaTo(
            _spriteRenderers, 
            0f, 
            0.5f,
            false,
            InterpolationType.Hermite));
        
        yield return new WaitForSeconds(0.5f);
        
        for (int i = 0; i < _spriteRenderers.Length; i++)
        {
            _spriteRenderers[i].enabled = false;
        }
    }
}
