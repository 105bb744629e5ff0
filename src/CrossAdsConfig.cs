/// <summary>
/// Cross-promotion config read from the ads host; ids are encrypted with Utils.Encrypt.
/// </summary>
[System.Serializable]
public class CrossAdsConfig {
	public bool googlePlus;
	public bool admobInRestartGame;
	public AdsItem[] adsList;
	public string admobBanner;
	public string admobInter;
	public int upgradeVersion;
	public string upgradeTitle;
	public string upgradeMessage;
	public string upgradeUrl;
	public bool gameAdInter;
	public string gameAdInterDescription;
	public string gameAdInterUrl;
	public float changeAdsDuration;
}

[System.Serializable]
public class AdsItem {
	public string floatAdsImageUrl;
	public string adsUrl;
	public string adsTitle;
}
