/*
 * Plays the theme for the current world across scene loads. The clip is picked from Resources by
 * GameManager.levelPrefixName and, for time levels, by levelID. The theme is reloaded when the
 * level prefix changes and on each time level, and the object destroys itself on the MainMenu and
 * TheEnd scenes. At the end of a level the volume dips to 0.35 and fades back, while the final
 * boss's death fades the music out over three seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PlayMainTheme : MonoBehaviour
{
    private AudioSource _source;
    private float _masterMusicVolume;

    private IEnumerator _fadeMusicRoutine;

    private string _levelPrefixName;
    
    private AudioClip _clipToPlay;

    private void Awake()
    {
        // Kept across scene loads so the music goes on between levels; SceneLoaded decides when to
        // swap the clip or remove the object.
        DontDestroyOnLoad(gameObject);
        _source = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        BossManager.OnFinalBossIsDead += FadeOut;
        GameManager.OnEndOfLevel += EndOfLevel;
        SceneManager.sceneLoaded += SceneLoaded;
    }

    private void OnDisable()
    {
        BossManager.OnFinalBossIsDead -= FadeOut;
        GameManager.OnEndOfLevel -= EndOfLevel;
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    private void Start()
    {
        // Remembered so SceneLoaded can tell when the next scene belongs to another world.
        _levelPrefixName = 
            UnitySingleton<GameManager>.Instance.levelPrefixName;
        
        PlayTheme();
    }

    private void PlayTheme()
    {
        // A prefix that matches no case leaves _clipToPlay as it was, so the previous theme keeps
        // playing.
        switch (UnitySingleton<GameManager>.Instance.levelPrefixName)
        {
            case "World1":
                _clipToPlay = Resources
                    .Load("Audio/MainTheme/World_1/World_1_Theme")
                    as AudioClip;
                break;
            case "World2":
                _clipToPlay = Resources
                    .Load("Audio/MainTheme/World_2/World_2_Theme")
                    as AudioClip;
                break;
            case "World3":
                _clipToPlay = Resources
                    .Load("Audio/MainTheme/World_3/World_3_Theme")
                    as AudioClip;
                break;
            case "TimeLevel":
                // Levels 1-3 use the World 1 theme, 4-6 World 2 and 7-9 World 3, and any other id
                // uses World 1. For example, levelID 5 plays World 2.
                if (UnitySingleton<GameManager>.Instance.levelID >= 1
                    && UnitySingleton<GameManager>.Instance.levelID <= 3)
                {
                    _clipToPlay = Resources
                        .Load("Audio/MainTheme/World_1/World_1_Theme")
                        as AudioClip;
                }
                else if (UnitySingleton<GameManager>.Instance.levelID >= 4
                         && UnitySingleton<GameManager>.Instance.levelID <= 6)
                {
                    _clipToPlay = Resources
                        .Load("Audio/MainTheme/World_2/World_2_Theme")
                        as AudioClip;
                }
                else if (UnitySingleton<GameManager>.Instance.levelID >= 7
                         && UnitySingleton<GameManager>.Instance.levelID <= 9)
                {
                    _clipToPlay = Resources
                        .Load("Audio/MainTheme/World_3/World_3_Theme")
                        as AudioClip;
                }
                else
                {
                    _clipToPlay = Resources
                        .Load("Audio/MainTheme/World_1/World_1_Theme")
                        as AudioClip;
                }
                break;
            case "BossLevel":
                _clipToPlay = Resources
                    .Load("Audio/MainTheme/BossLevel/BossLevelTheme")
                    as AudioClip;
                break;
        }

        _masterMusicVolume = SaveData.GetFloat("MasterMusicVolume", 1f);
        _source.volume = _masterMusicVolume;

        // The track restarts only on a new clip, so a reload within the same world continues it
        // from where it is instead of starting over.
        if (_source.clip != _clipToPlay)
        {
            _source.clip = _clipToPlay;
            _source.Play();
        }
    }

    private IEnumerator FadeMusicRoutine(
        float duration,
        float targetVolume)
    {
        float currentVolume = _source.volume;
        float t = 0f;

        while (t < 1f)
        {
            // With duration 0 the step is infinite, so t passes 1 at once, and Mathf.Lerp, which
            // clamps t, gives the target on the first frame.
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

        // Unlike the menu version, this stores the volume without writing it to disk right away.
        SaveData.SetFloat("MasterMusicVolume", masterVolume, false);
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

    private IEnumerator FadeInMusicRoutine()
    {
        yield return new WaitForSeconds(1.75f);

        FadeInMusic(0.4f);
    }

    private void FadeOut()
    {
        // Stops the end-of-level dip and its fade back in, so only this fade sets the volume.
        StopAllCoroutines();
        FadeOutMusic(3f, 0f);
    }

    private void EndOfLevel()
    {
        // Duration 0 drops the volume straight to 0.35. FadeInMusicRoutine then waits 1.75 s and
        // fades back to the master volume over 0.4 s.
        FadeOutMusic(0f, 0.35f);

        StartCoroutine("FadeInMusicRoutine");
    }

    private void SceneLoaded(
        Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "MainMenu"
            || scene.name == "TheEnd")
        {
            Destroy(gameObject);
        }
        // Time levels choose their theme by level id as well, so each one checks the clip again.
        else if (UnitySingleton<GameManager>.Instance.levelPrefixName 
                 != _levelPrefixName
                 || _levelPrefixName == "TimeLevel")
        {
            _levelPrefixName = UnitySingleton<GameManager>.Instance.levelPrefixName;
            PlayTheme();
        }
    }
}
