using UnityEngine;

/// <summary>
/// Plays the game's sound effects through one AudioSource at the saved sfx volume; the options
/// sfx toggle switches that volume between full and silent.
/// </summary>
public class AudioManager : UnitySingleton<AudioManager>
{
    #region Constants
    const string sfxVolumeSaveName = "MasterSfxVolume";
    #endregion

    #region Private Variables
    private AudioSource _source;
    #endregion

    #region Unity Callbacks
    private void Awake()
    {
        _source = GetComponent<AudioSource>();

        // The container UnitySingleton creates has no AudioSource of its own.
        if (_source == null)
        {
            _source = gameObject.AddComponent<AudioSource>();
        }

        _source.volume = SaveData.GetFloat(sfxVolumeSaveName, 1f);
    }

    private void OnEnable()
    {
        GuiManagerMainMenu.OnToggleSfx += ToggleSfx;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnToggleSfx -= ToggleSfx;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// volume scales the sfx volume, so with sfx switched off the sound is silent.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volume = 1f)
    {
        _source.PlayOneShot(clip, volume);
    }
    #endregion

    #region Callbacks
    private void ToggleSfx(bool isOn)
    {
        _source.volume = isOn ? 1f : 0f;

        SaveData.SetFloat(sfxVolumeSaveName, _source.volume, true);
    }
    #endregion
}
