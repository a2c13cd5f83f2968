/*
 * Spawns a rope beside this object under the same parent. While it is activated through the
 * MsgActivate message, it stretches the rope each frame from the captured start point down to the
 * end point.
 */
using UnityEngine;
using System.Collections;

public class SpiderRope : MonoBehaviour
{
    public GameObject rope;
    
    public Transform _startPoint;
    public Transform _endPoint;

    GameObject _rope;
    Vector3 _startPointPosition;

    private void Start()
    {
        InstantiateRope();
    }

    IEnumerator AnimateRope()
    {
        Vector3 targetScale = _rope.transform.localScale;
        while (true)
        {
            // The start height is fixed at spawn, while the end point can move. Start y 10 and end
            // y 6 give a y scale of 4.
            targetScale.y = _startPointPosition.y - _endPoint.position.y;
            _rope.transform.localScale = targetScale;
            yield return null;
        }
    }

    void InstantiateRope()
    {
        _rope =
            Instantiate(rope, _startPoint.position, Quaternion.identity);

        _startPointPosition = _startPoint.position;

        _rope.transform.parent = transform.parent;
    }

    void MsgActivate(bool activate)
    {
        if (activate)
        {
            StartCoroutine("AnimateRope");
        }
        else
        {
            StopCoroutine("AnimateRope");
        }
    }
}
