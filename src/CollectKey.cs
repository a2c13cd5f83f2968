using UnityEngine;
using System;

/// <summary>
/// A key the player picks up by walking into it.
/// </summary>
public class CollectKey : MonoBehaviour
{
    public static event Action OnPlayerHasTakeTheKey;

    bool _isTaken;

    void OnTriggerEnter2D(Collider2D col)
    {
        // Removal waits for the end of the frame, so the flag keeps a second enter from taking
        // the key twice.
        if (col.CompareTag("Player")
            && !_isTaken)
        {
            _isTaken = true;

            if (OnPlayerHasTakeTheKey != null)
            {
                OnPlayerHasTakeTheKey();
            }

            Destroy(gameObject);
        }
    }
}
