using System;

namespace Rooster
{
/// <summary>A game of the ad service: its profile (gPlus) or a promoted game (name, icon, link).</summary>
[Serializable]
public class GameAd
{
    public string id;
    public string name;
    public string icon;
    public string url;
    public string gPlus;
}

/// <summary>The ad setting active for this game.</summary>
public class AdConfig { }

public class GameInfoData { public GameAd data; }
public class AdConfigData { public AdConfig data; }
public class GameAdData { public GameAd[] data; }
}
