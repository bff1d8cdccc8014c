// Plain stand-ins for the outside services: ads, billing, analytics, the Facebook leaderboard and the house-ad server.
using System;
using UnityEngine;

// Plain stand-in, not rebuilt: prints the ad requests instead of showing ads.
public class AdmobAd
{
    static AdmobAd instance;
    public static AdmobAd Instance() { return instance ?? (instance = new AdmobAd()); }
    public void Init(string unitId) { Console.WriteLine("AdmobAd: init " + unitId); }
    public void LoadInterstitialAd() { Console.WriteLine("AdmobAd: load interstitial ad"); }
}

// Plain stand-in, not rebuilt: every purchase is answered unpaid, so nothing is ever credited.
public static class Unibiller
{
    public static void initiatePurchase(string id) { Console.WriteLine("Unibiller: purchase of " + id + " was not paid"); }
}

// Plain stand-in, not rebuilt: screen hits are printed.
public class Analytics
{
    public static readonly Analytics gua = new Analytics();
    public void sendAppScreenHit(string name) { Console.WriteLine("Analytics: screen " + name); }
}

// Plain stand-in, not rebuilt: the leaderboard's board name.
public static class AppConstant
{
    public static string GameName = "";
}

// Plain stand-in, not rebuilt: scores are printed, not posted.
public class fb_leaderboard : MonoBehaviour
{
    public void savescore(string score) { Console.WriteLine("fb_leaderboard: " + AppConstant.GameName + " score " + score); }
}

// Plain stand-in, not rebuilt: the house-ad server answered inside the process; no request leaves the machine.
public static class HouseAdServer
{
    public const string ClickUrl = "http://housead.local/click?id=1";
    public const string ImageUrl = "http://housead.local/banner.png";
    public const string LandingUrl = "market://details?id=housead.example";

    public static string Answer(string url)
    {
        if (url.Contains("md.request.php")) return "1-vg-" + ClickUrl + "-vg-" + ImageUrl;
        if (url == ImageUrl) return "blank image";
        if (url == ClickUrl + "&givelink=1") return LandingUrl;
        return "";
    }
}
