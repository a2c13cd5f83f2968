/*
 * Stretches a rope sprite up to whatever the layerMask ray finds within 20 units above it. It then
 * moves the rope under a shared ROPE_ROOT object inside ENEMIES, creating that root the first
 * time. The height comes from the hit object's transform position, not from the hit point: a rope
 * at y 3 under an object at y 8 gets a y scale of 5.
 */
using UnityEngine;

public class SackRope : MonoBehaviour
{
    public LayerMask layerMask;
	
    private void Awake()
    {
        Vector3 hitPosition = Vector3.zero;
        
        RaycastHit2D hit2D = 
            Physics2D.Raycast(transform.position, Vector2.up, 20f, layerMask);

        if (hit2D.transform != null)
        {
            // If nothing is hit, hitPosition.y stays 0, so the rope stretches down to world height zero.
            hitPosition.y = hit2D.transform.position.y;
        }

        transform.localScale = new Vector3(1, 
                                        Mathf.Abs(
                                            transform.position.y - hitPosition.y), 
                                        1);
        
        transform.parent = null;

        Transform enemiesTransform = GameObject.Find("ENEMIES")
            .transform;
        
        Transform newParent = 
            enemiesTransform.Find("ROPE_ROOT");

        if (newParent == null)
        {
            newParent = new GameObject("ROPE_ROOT").transform;
            newParent.parent = enemiesTransform;
        }

        transform.parent = newParent;
    }
}
