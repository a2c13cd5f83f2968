/*
 * Plays the main menu music at the saved master volume and reacts to the menu's music toggle.
 * ToggleMusic sets the volume to 1 or 0, stores it under MasterMusicVolume and writes it to disk
 * at once. The fade helpers run FadeMusicRoutine and keep it in _fadeMusicRoutine, so a direct
 * volume change can stop a fade that is still running.
 */
using UnityEngine;
using System.Collections;

public class PlayMainMenuTheme : MonoBehaviour
{
    private AudioSource _source;
    private float _masterMusicVolume;
    
    private IEnumerator _fadeMusicRoutine;

    private void Awake()
    {
        _source = GetComponent<AudioSource>();
        
        PlayTheme();
    }
    
    private void OnEnable()
    {
        GuiManagerMainMenu.OnToggleMusic += ToggleMusic;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnToggleMusic -= ToggleMusic;
    }

    private void PlayTheme()
    {
        // Falls back to full volume 1 when no volume has been saved.
        _masterMusicVolume = SaveData.GetFloat("MasterMusicVolume", 1f);

        _source.volume = _masterMusicVolume;
        _source.Play();
    }

    private IEnumerator FadeMusicRoutine(
        float duration,
        float targetVolume)
    {
        float currentVolume = _source.volume;
        float t = 0f;

        while (t < 1f)
        {
            // t grows by the share of duration that passed this frame. With duration 2 at 60
            // frames per second, it reaches 1 after about 120 frames.
            t += Time.deltaTime / duration;

            if (_source != null)
            {
                _source.volume =
                    Mathf.Lerp(currentVolume, targetVolume, t);
            }

            yield return null;
        }

        _source.volume = targetVolume;
    }

    private void SetMusicVolume(float masterVolume)
    {
        if (_fadeMusicRoutine != null)
        {
            StopCoroutine(_fadeMusicRoutine);
        }

        _masterMusicVolume = masterVolume;

        _source.volume = _masterMusicVolume;

        SaveData.SetFloat("MasterMusicVolume", masterVolume, true);
    }

    private void FadeOutMusic(
        float duration,
        float targetVolume = 0f)
    {
        _fadeMusicRoutine =
            FadeMusicRoutine(duration, targetVolume);

        StartCoroutine(_fadeMusicRoutine);
    }

    private void FadeInMusic(float duration)
    {
        _fadeMusicRoutine =
            FadeMusicRoutine(duration, _masterMusicVolume);

        StartCoroutine(_fadeMusicRoutine);
    }

    private void ToggleMusic(bool isOn)
    {
        float targetMusicVolume = isOn ? 1f : 0f;
        
        SetMusicVolume(targetMusicVolume);

        SaveData.SetBool("MuteMusic", isOn, false);
    }
}
