// Stand-in for the PlayerPrefsX helper script (global namespace): booleans kept in
// PlayerPrefs as ints, 1 for true and 0 for false.
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name) => GetBool(name, false);

    public static bool GetBool(string name, bool defaultValue)
    {
        return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);
}
