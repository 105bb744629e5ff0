// Stand-in for the Google+ prompt plug-in: prints what it was asked.
using UnityEngine;

public static class GooglePlus2x
{
    public static void setupUrl(string url) { Engine.Log("[GooglePlus] setupUrl " + url); }
    public static void showGooglePlus() { Engine.Log("[GooglePlus] showGooglePlus"); }
    public static void showGooglePlus(string id) { Engine.Log("[GooglePlus] showGooglePlus " + id); }
}
