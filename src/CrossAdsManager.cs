/*
 * Downloads a cross-promotion config once, then drives a rotating floating ad icon and an optional
 * list of ads from it. LoadCrossAds goes through LoadConfig, which either fetches the text config
 * in a coroutine or reuses the stored one. Its callback sizes the texture cache, may show a
 * one-time upgrade or new-game popup, and starts the icon rotation. SequenceShowFloatAds shares
 * adsIndex, adsItem, adsUrl and cachedTextures with the repeating SequenceChangeAds coroutine and
 * with OnClickFloatAds.
 */
using UnityEngine;
using System.Collections;
using Rooster;

public class CrossAdsManager : MonoBehaviour
{
    public static string configHost = "http://ads.example";

    public UIGrid crossAdsGrid;
    public CrossAdsItem crossAdsItemPrefab;

    public UITexture adsIcon;

    public GameObject adsScroolView;

    /// <summary>
    /// One slot per adsList entry, filled when that icon downloads so later rotations reuse it.
    /// </summary>
    Texture2D[] cachedTextures;

    string adsUrl;
    int adsIndex;

    CrossAdsConfig crossAdsConfig;

    AdsItem adsItem;


    // Use this for initialization
    void Start()
    {
        LoadCrossAds(configHost + "/CrossAdsConfigAndroid_td2.txt", true, false);

    }

    public void LoadCrossAds(string configFileUrl, bool showFloatAdsIcon, bool showAdsList)
    {
        LoadConfig(configFileUrl, (result) => {
            crossAdsConfig = result;

            // A new array is made on every load, so calling LoadCrossAds again drops any cached
            // icons.
            cachedTextures = new Texture2D[crossAdsConfig.adsList.Length];

            adsScroolView.SetActive(false);

            GameContext.Instance.crossAdConfig = result;

            Debug.Log(Utils.Decrypt(crossAdsConfig.admobBanner, true));
            Debug.Log(Utils.Decrypt(crossAdsConfig.admobInter, true));

            // The new-game popup is only considered when no upgrade is pending, even if the
            // upgrade popup was already shown earlier.
            if (result.upgradeVersion > Constants.VERSION)
            {
                if (GameContext.Instance.HasShowUpgradeVersion == false)
                {
                    GameContext.Instance.HasShowUpgradeVersion = true;
                    PopupConfirm.Instance.ChangePivotText(UIWidget.Pivot.Left);
                    ShowPopup(result, result.upgradeTitle, result.upgradeMessage);
                }
            }


            else if (result.gameAdInter  && GameContext.Instance.HasShowGameAdInter == false && PlayerPrefs.GetInt("download_new_game") == 0)
            {
                // Never offered again after the player accepts, since acceptance sets the
                // download_new_game preference the condition checks.
                GameContext.Instance.HasShowGameAdInter = true;
                PopupConfirm.Instance.ChangePivotText(UIWidget.Pivot.Center);
                PopupConfirm.Instance.Show("New Game", result.gameAdInterDescription, () => {
                    PlayerPrefs.SetInt("download_new_game", 1);
                    if (!string.IsNullOrEmpty(result.gameAdInterUrl))
                    {
                        Application.OpenURL(result.gameAdInterUrl);
                    }
                });
            }

            if (showFloatAdsIcon)
            {
                SequenceShowFloatAds();
                // With a single ad the icon is set once and no timer runs.
                if (result.adsList.Length > 1)
                {
                    StartCoroutine("SequenceChangeAds", result.changeAdsDuration);
                }
            }

            if (showAdsList)
            {
                adsScroolView.SetActive(true);
                ShowCrossAdsList();
            }
        });
    }

    void ShowPopup(CrossAdsConfig result, string title, string message)
    {
        PopupConfirm.Instance.Show(title, message, () => {
            if (!string.IsNullOrEmpty(result.upgradeUrl))
            {
                Application.OpenURL(result.upgradeUrl);
            }
        }, () => { });
    }

    IEnumerator SequenceChangeAds(float second)
    {
        while (true)
        {
            // The loop has no exit and runs until the coroutine is stopped or its GameObject is
            // deactivated or destroyed.
            yield return new WaitForSeconds(second);

            SequenceShowFloatAds();
        }
    }

    public void LoadConfig(string configFileUrl, System.Action<CrossAdsConfig> onAdsLoaded)
    {
        // crossAdsConfig is set only by LoadCrossAds' callback; on a download error the callback
        // never runs, so a later call downloads again.
        if (crossAdsConfig == null)
        {
            StartCoroutine(BPNetworkUtils.DownloadTxt<CrossAdsConfig>(configFileUrl, (result) => {

                if (onAdsLoaded != null)
                {
                    onAdsLoaded(result);
                }
            }, (error) => {
                BPDebug.LogMessage(error);
            }));
        }
        else
        {
            if (onAdsLoaded != null)
            {
                onAdsLoaded(crossAdsConfig);
            }
        }
    }

    public void SequenceShowFloatAds()
    {
        if (crossAdsConfig != null && crossAdsConfig.adsList.Length > 0)
        {
            // adsItem and adsUrl change at once, before the image arrives, so a click during a
            // download opens the new ad while the old image may still show.
            adsItem = crossAdsConfig.adsList[adsIndex];

            int index = adsIndex;
            if (cachedTextures[adsIndex] == null)
            {
                StartCoroutine(BPNetworkUtils.DownloadImage(adsIcon, adsItem.floatAdsImageUrl, (tex) => {
                    // The slot and the next index come from the item asked for, though the timer may
                    // have asked again meanwhile.
                    cachedTextures[index] = tex;

                    adsIndex = index + 1;
                    if (adsIndex >= crossAdsConfig.adsList.Length)
                    {
                        adsIndex = 0;
                    }
                }));
            }
            else
            {
                adsIcon.mainTexture = cachedTextures[adsIndex];

                // With three ads, showing cached index 2 makes adsIndex 3, which wraps to 0.
                adsIndex++;
                if (adsIndex >= crossAdsConfig.adsList.Length)
                {
                    adsIndex = 0;
                }
            }

            adsUrl = adsItem.adsUrl;
        }
    }

    public void ShowCrossAdsList()
    {

        // Needs crossAdsConfig already loaded; each item is named by its index and passes that
        // index back to OnClickAdsItem.
        for (int i = 0; i < crossAdsConfig.adsList.Length; i++)
        {
            AdsItem adsItem = crossAdsConfig.adsList[i];

            CrossAdsItem uiItem = Instantiate(crossAdsItemPrefab, Vector3.zero, Quaternion.identity);
            uiItem.name = i.ToString();
            uiItem.transform.parent = crossAdsGrid.transform;

            uiItem.SetAdapter(adsItem, new OnItemClick(OnClickAdsItem), i);

            // Reparenting keeps world scale, so local scale is reset to fit the grid.
            uiItem.transform.localScale = Vector3.one;
        }
        crossAdsGrid.repositionNow = true;
    }

    public void OnClickAdsItem(int index)
    {
        Application.OpenURL(crossAdsConfig.adsList[index].adsUrl);
    }

    public void OnClickFloatAds()
    {
        // adsItem stays null until SequenceShowFloatAds has run once.
        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.ClickCrossAds, adsItem.adsTitle);

        Application.OpenURL(adsUrl);
    }
}
