/*
 * Swaps the empty chest icon for the full one when GameManager raises OnFoundChest. Start does the
 * same if the chest was already found in saved progress, so a reloaded level shows it found.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestIconVisibilityController : MonoBehaviour {

    public Image chestIconEmpty;
    public Image chestIconFull;

    private void Awake()
    {
        chestIconFull.enabled = false;
    }

    private void OnEnable()
    {
        GameManager.OnFoundChest += FoundChest;
    }

    private void OnDisable()
    {
        GameManager.OnFoundChest -= FoundChest;
    }

    private void Start()
    {
        if (UnitySingleton<GameManager>.Instance.savedFoundChest)
        {
            FoundChest();
        }
    }

    private void FoundChest()
    {
        chestIconEmpty.enabled = false;
        chestIconFull.enabled = true;
    }
}
