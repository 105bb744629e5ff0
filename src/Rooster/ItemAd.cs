/*
 * Fills an ad slot from RoosterAdManager's game list: LoadAd picks an entry, ReloadAd shows it and
 * reports a view, and a click reports and opens its link. While the list is null, Start leaves the
 * slot empty.
 */
using UnityEngine;

namespace Rooster
{
/// <summary>An ad slot: shows the promoted game at <see cref="index"/> of RoosterAdManager's list.</summary>
public class ItemAd : MonoBehaviour
{
    public int index;
    public UITexture icon;
    public UILabel title;
    GameAd ad;

    void Start()
    {
        if (RoosterAdManager.Instance.gameList == null) return;
        LoadAd();
        ReloadAd();
    }

    public void LoadAd()
    {
        var list = RoosterAdManager.Instance.gameList;
        // The index wraps around the list: index 5 with 3 games picks game 2.
        ad = list != null && list.Count > 0 ? list[index % list.Count] : null;
    }

    public void ReloadAd()
    {
        if (ad == null) return;
        if (title != null) title.text = ad.name;
        if (icon != null) StartCoroutine(BPNetworkUtils.DownloadImage(icon, ad.icon, null));
        RoosterAdManager.Instance.PutViewAd(ad.id);
    }

    void OnClick()
    {
        if (ad == null) return;
        RoosterAdManager.Instance.PutClickAd(ad.id);
        Application.OpenURL(ad.url);
    }
}
}
