// Stand-in for the AppLovin SDK's AppLovin class (global namespace): each call prints a line.
using UnityEngine;

public static class AppLovin
{
    public static void InitializeSdk() => Debug.Log("AppLovin: SDK initialised");

    public static void SetIsAgeRestrictedUser(string value) => Debug.Log("AppLovin: age-restricted user = " + value);

    public static void SetHasUserConsent(string value) => Debug.Log("AppLovin: user consent = " + value);

    public static void HideAd() => Debug.Log("AppLovin: ad hidden");
}
