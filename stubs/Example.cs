// Stand-in for the ad SDK's example script (the ad service cannot be had here): no ad ever loads
// on this machine, so fullScreenVideoAd stays empty unless something sets it.
using System;
using UnityEngine;

public class Example : MonoBehaviour
{
    public object fullScreenVideoAd;

    public void ShowFullScreenVideoAd()
    {
        Console.WriteLine("ShowFullScreenVideoAd");
    }
}
