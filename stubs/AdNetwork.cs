// Stand-in for the ad network and the publisher's square promo: no ad is shown, each call prints
// one line. A rewarded video is always ready and calls back as watched.
using System;
using UnityEngine;

public static class AdNetwork
{
    public static void ShowInterstitial() => Engine.Print("ad: interstitial");
    public static bool IsVideoReady() => true;
    public static void ShowVideo(Action<bool> watched) { Engine.Print("ad: rewarded video"); watched(true); }
    public static void LoadPromo() => Engine.Print("ad: square promo loaded");
    public static void ShowPromo() => Engine.Print("ad: square promo shown");
    public static void RemovePromo() => Engine.Print("ad: square promo removed");
    public static void SetConsent(bool consent) => Engine.Print("ad: consent " + (consent ? "given" : "not given"));
    public static void Pause() => Engine.Print("ad: paused while a round is played");
}
