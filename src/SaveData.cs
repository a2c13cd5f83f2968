/*
 * Wraps PlayerPrefs with typed setters and getters for ints, floats, strings, bools and vectors.
 * Each setter writes to PlayerPrefs and, when saveNow is true, flushes everything to disk through
 * Save; otherwise the values stay pending until something saves. Bools and vectors are built from
 * the int and float prefs, using the key layout described below.
 */
using UnityEngine;

public static class SaveData
{
    public static void SetInt(string key, int value, bool saveNow = false)
    {
        PlayerPrefs.SetInt(key, value);

        if (saveNow)
        {
            Save();
        }
    }

    public static void SetFloat(string key, float value, bool saveNow = false)
    {
        PlayerPrefs.SetFloat(key, value);

        if (saveNow)
        {
            Save();
        }
    }

    public static void SetString(string key, string value, bool saveNow = false)
    {
        PlayerPrefs.SetString(key, value);

        if (saveNow)
        {
            Save();
        }
    }

    public static void SetBool(string key, bool value, bool saveNow = false)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);

        if (saveNow)
        {
            Save();
        }
    }

    public static void SetVector2(string key,
       	Vector2 value, 
       	bool saveNow = false)
    {
        // The key itself gets 1 as a marker so HasKey can report a saved vector. The components
        // are stored under key + "X", "Y" and, for Vector3, "Z".
        PlayerPrefs.SetInt(key, 1);
        
        PlayerPrefs.SetFloat(key + "X", value.x);
        PlayerPrefs.SetFloat(key + "Y", value.y);

        if (saveNow)
        {
            Save();
        }
    }

    public static void SetVector3(string key, 
        Vector3 value, 
       	bool saveNow = false)
    {
        PlayerPrefs.SetInt(key, 1);
        
        PlayerPrefs.SetFloat(key + "X", value.x);
       	PlayerPrefs.SetFloat(key + "Y", value.y);
       	PlayerPrefs.SetFloat(key + "Z", value.z);
       	
        if (saveNow)
      	{
      		Save(); 
      	}
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static float GetFloat(string key, float defaultValue = 0)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Only a stored 1 reads as true, so any other int under the key, such as 2, reads as
        // false.
        int intDefaultValue = defaultValue ? 1 : 0;

        int intValue = PlayerPrefs.GetInt(key, intDefaultValue);
        
        return intValue == 1;
    }

    /// <summary>
    /// Returns a Vector3 with z set to 0. Each missing component falls back to its own default, and
    /// the marker key is not checked.
    /// </summary>
    public static Vector3 GetVector2(
      	string key, float defaultX = 0, float defaultY = 0)
    {
        var x = PlayerPrefs.GetFloat(key + "X", defaultX);
        var y = PlayerPrefs.GetFloat(key + "Y", defaultY);
        
        return new Vector3(x, y);
    }

    public static Vector3 GetVector3(
      	string key, float defaultX = 0, float defaultY = 0, float defaultZ = 0)
    {
        var x = PlayerPrefs.GetFloat(key + "X", defaultX);
        var y = PlayerPrefs.GetFloat(key + "Y", defaultY);
        var z = PlayerPrefs.GetFloat(key + "Z", defaultZ);

        return new Vector3(x, y, z);
    }

    public static void Save()
    {        
        PlayerPrefs.Save();
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void DeleteAll()
    {
        // Clears every PlayerPrefs key, including keys written outside this class.
        PlayerPrefs.DeleteAll();
    }
}
