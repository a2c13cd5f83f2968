/*
 * Shows a swipe-down hint while any collider is inside the trigger. The arrow and finger sprites
 * start invisible; on enter they fade in and the finger animation plays, and on exit they fade out
 * and the animation stops. Both enter and exit stop the running fades first, so an exit during a
 * fade-in does not fight with it.
 */
using UnityEngine;
using System.Collections;

public class SwipeDownFingerAnimation : MonoBehaviour
{

    public SpriteRenderer arrowSign;
    public SpriteRenderer fingerSign;

    private Animation _animation;

    private void Awake()
    {
        _animation = fingerSign.gameObject.GetComponent<Animation>();

        Color arrowTargetColor = arrowSign.color;
        Color fingerTargetColor = fingerSign.color;

        arrowTargetColor.a = 0f;
        fingerTargetColor.a = 0f;
        
        arrowSign.color = arrowTargetColor;
        fingerSign.color = fingerTargetColor;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        StopAllCoroutines();
        
        StartCoroutine(FadeSprite(arrowSign, 1f));
        StartCoroutine(FadeSprite(fingerSign, 1f));
        
        _animation.Play("SwipeDownAnimation");
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        StopAllCoroutines();
        
        StartCoroutine(FadeSprite(arrowSign, 0f));
        StartCoroutine(FadeSprite(fingerSign, 0f));
        
        _animation.Stop();
    }

    IEnumerator FadeSprite(SpriteRenderer sr, float targetValue)
    {
        float _currentAlpha = sr.color.a;
        float _t = 0f;
        float _fadeSpeed = 2f;
        
        Color _newColor = sr.color;

        while (_t < 1f)
        {
            // Speed 2 makes each fade take about half a second, measured from whatever alpha the
            // sprite has when the fade starts.
            _t += Time.deltaTime * _fadeSpeed;
            _newColor.a = Mathf.Lerp(_currentAlpha, targetValue, _t);
            sr.color = _newColor;
            
            yield return null;
        }

        _newColor.a = targetValue;
        sr.color = _newColor;
    }
}
