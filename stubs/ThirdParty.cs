// Stand-in for two third-party components the game's scripts name (a 2D character controller and a
// sprite animator): a plain replacement so the game's scripts run; not the vendor's code.
using UnityEngine;

/// <summary>The character controller the level objects receive in ControllerEnter2D; no members are used.</summary>
public class CharacterController2D : MonoBehaviour
{
}

/// <summary>Plays sprite clips by name; records the clip it plays.</summary>
public class SpriteAnimator : MonoBehaviour
{
    /// <summary>The clip last played, or null.</summary>
    public string currentClip { get; private set; }

    public void Play(string clip, bool loop, int startFrame)
    {
        currentClip = clip;
    }
}
