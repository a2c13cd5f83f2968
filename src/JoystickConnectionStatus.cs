/*
 * Keeps one persistent record of whether a joystick is in use and broadcasts it through
 * OnConnectedJoystick. Awake takes the starting value from Android TV detection, or from the saved
 * setting when one exists. ForceToConnect changes the value, broadcasts it and saves it at once.
 * On each scene load, SceneLoaded stops earlier coroutines and then either polls connected
 * joysticks once a second (Auto) or re-sends the stored value one frame later (Manuel), so
 * listeners in the new scene get the current state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class JoystickConnectionStatus : UnitySingleton<JoystickConnectionStatus>
{
    
    public static event Action<bool> OnConnectedJoystick;
    
    public enum CheckingType
    {
        Auto,
        Manuel,
    }

    const float joystickSearchPeriod = 1f;
    const string joystickConnectionStatusSaveName = "SavedJoystickConnectionStatus";
    
    WaitForSeconds _searchPeriodWaiting = new WaitForSeconds(joystickSearchPeriod);
    
    bool _joystickConnected;
    CheckingType _checkingType;

    private void Awake()
    {
        JoystickConnectionStatus[] joystickConnections =
            FindObjectsOfType<JoystickConnectionStatus>();

        // Another instance already exists, so this copy destroys itself and the first one's state
        // is kept.
        if (joystickConnections.Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        // Moved to the scene root because DontDestroyOnLoad only applies to root objects.
        transform.SetParent(null);
        
        DontDestroyOnLoad(gameObject);
        
        _checkingType = CheckingType.Manuel;

        bool hasConnectJoystick = UnitySingleton<AndroidTvDetectionManager>.Instance.isAndroidTv;

        // A saved choice overrides the Android TV default in either direction.
        if (SaveData.HasKey(joystickConnectionStatusSaveName))
        {
            hasConnectJoystick = 
                SaveData.GetBool(joystickConnectionStatusSaveName, false);
        }
        
        _joystickConnected = hasConnectJoystick;
    }

    private void OnEnable()
    {
        SceneManager.sceneLoaded += SceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    public bool joystickConnected
    {
        get
        {
            return _joystickConnected;
        }
    }
    
    public void ForceToConnect(bool hasConnected)
    {
        _joystickConnected = hasConnected;

        if (OnConnectedJoystick != null)
        {
            OnConnectedJoystick(joystickConnected);
        }

        SaveData.SetBool(
            joystickConnectionStatusSaveName, 
            joystickConnected, 
            true);
    }
    
    bool CheckJoystickConnection()
    {
        int connectedJoystickCount = ConnectedJoystickCount();

        // Net effect: the result is true when at least one named joystick is listed and false when
        // none is, whatever the earlier value was.
        if (!_joystickConnected
            && connectedJoystickCount > 0)
        {
            _joystickConnected = true;
        }
        else if (_joystickConnected
                 && connectedJoystickCount == 0
                 || !_joystickConnected
                 && connectedJoystickCount == 0)
        {
            _joystickConnected = false;
        }

        return _joystickConnected;
    }

    int ConnectedJoystickCount()
    {
        int count = 0;

        string[] connectedJoystickNames = Input.GetJoystickNames();

        for (int i = 0; i < connectedJoystickNames.Length; ++i)
        {
            // Unity can list empty names for slots of disconnected joysticks, so only non-empty
            // names are counted.
            if (!String.IsNullOrEmpty(connectedJoystickNames[i]))
            {
                ++count;
            }
        }

        return count;
    }

    IEnumerator CheckJoystickConnectionCoroutine()
    {
        while (true)
        {
            CheckJoystickConnection();

            if (OnConnectedJoystick != null)
            {
                OnConnectedJoystick(joystickConnected);
            }

            yield return _searchPeriodWaiting;
        }
    }

    IEnumerator SendConnectionEvents()
    {
        // Waits one frame so the broadcast comes after the newly loaded scene's objects have
        // started. ForceToConnect also saves the value again.
        yield return null;

        ForceToConnect(joystickConnected);
    }

    private void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        StopAllCoroutines();

        if (_checkingType == CheckingType.Auto)
        {
            StartCoroutine(CheckJoystickConnectionCoroutine());
        }
        else if (_checkingType == CheckingType.Manuel)
        {
            StartCoroutine(SendConnectionEvents());
        }
    }
}
