using UnityEngine;
using System;

/// <summary>
/// A locked door that opens when the player reaches it holding the key; opening uses the key up.
/// </summary>
public class Door : MonoBehaviour
{
    public static event Action OnPlayerHasUsedTheKey;

    bool _playerHasKey;

    private void OnEnable()
    {
        CollectKey.OnPlayerHasTakeTheKey += TakeKey;
        OnPlayerHasUsedTheKey += UseKey;
    }

    private void OnDisable()
    {
        CollectKey.OnPlayerHasTakeTheKey -= TakeKey;
        OnPlayerHasUsedTheKey -= UseKey;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player")
            && _playerHasKey)
        {
            // Every door hears the event and drops the key, so one key opens one door.
            if (OnPlayerHasUsedTheKey != null)
            {
                OnPlayerHasUsedTheKey();
            }

            Open();
        }
    }

    /// <summary>
    /// The door is taken out of the level, which clears the way.
    /// </summary>
    void Open()
    {
        gameObject.SetActive(false);
    }

    void TakeKey()
    {
        _playerHasKey = true;
    }

    void UseKey()
    {
        _playerHasKey = false;
    }
}
