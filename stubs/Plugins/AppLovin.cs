// Stands in for the AppLovin Unity plugin (pre-MAX): AppLovin.InitializeSdk only logs.
using UnityEngine;

public class AppLovin
{
    public static void InitializeSdk()
    {
        Debug.Log("[AppLovin stand-in] InitializeSdk");
    }
}
