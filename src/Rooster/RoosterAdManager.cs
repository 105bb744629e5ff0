/*
 * Talks to a remote ad and logging service through HTTPClientMain and keeps what it returns. Start
 * optionally loads the ad list, always fetches this game's info and logs an active-play event, and
 * optionally sets up the background ad URL. Ads load in two chained requests, first the ad
 * configuration and then the list, after which every ItemAd in the scene is told to load and
 * reload. The Put methods send log entries to /addLogs/ tagged with userId and ignore the reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Rooster
{
public class RoosterAdManager : SingletonGame<RoosterAdManager>
{
    /// <summary>
    /// Sent with both ad requests and with every log entry.
    /// </summary>
    public string userId;
    public string gameId;
    public string urlAdBg;
    public string moregamebackScene;
    public bool autoLoadAd;
    public bool autoLoadAdBg;

    /// <summary>
    /// Stays null until /getAllAds/ answers; once set, GetAds treats the ads as loaded and makes no
    /// further request.
    /// </summary>
    public List<GameAd> gameList
    {
        get;
        set;
    }

    public AdConfig adConfig
    {
        get;
        set;
    }

    /// <summary>
    /// Filled asynchronously by GetGameInfo, so it may still be null when ShowGooglePlus runs.
    /// </summary>
    public GameAd gameInfo
    {
        get;
        set;
    }

    void Start()
    {
        if (autoLoadAd)
        {
            LoadAd();
        }

        GetGameInfo();

        PutActivePlayGame();
        if (autoLoadAdBg)
        {
            GooglePlus2x.setupUrl(urlAdBg);
        }
    }
	
	public void GetGameInfo(){
		// Reads gameId through the singleton instance rather than this object's field; a parse
		// failure is only logged and leaves gameInfo unchanged.
		HTTPClientMain.Instance.GET("/getGameInfo/", HTTPData.CreateData(new string[] { "gameId"}, new string[] { SingletonGame<RoosterAdManager>.Instance.gameId}), delegate(HTTPResponseCallback callback)
		{
			if (callback.json != null && callback.json != string.Empty)
			{
				try
				{
					gameInfo = LevelLoader.ParserDataFromJsonString<GameInfoData>(callback.json).data;
				}
				catch (Exception)
				{
					Debug.LogError("[FAIL] - Get HTTPData Failed");
				}
			}
		});
	}

    public void ShowGooglePlus()
    {
        // Falls back to the default page when no game info or no gPlus value has arrived.
        if(gameInfo != null && gameInfo.gPlus !=null && gameInfo.gPlus != string.Empty)
        {
            GooglePlus2x.showGooglePlus(gameInfo.gPlus);
        }
        else
        {
            GooglePlus2x.showGooglePlus();
        }
    }

	public void LoadAd(Action callback){
		GetAds (callback);
	}

	public void LoadAd(){
		GetAds(null);
	}
	
	/// <summary>
	/// getCallback runs at once when ads are cached, otherwise only after both requests succeed; an
	/// empty reply, the text "null", a null config or a parse error ends the chain without calling
	/// it.
	/// </summary>
	public void GetAds(Action getCallback){
		if (gameList != null){
			if(getCallback != null) getCallback();
			return;
		}

        HTTPClientMain.Instance.GET("/getActiveGame/", HTTPData.CreateData(new string[] { "userId", "gameId" }, new string[] { userId, gameId }), delegate(HTTPResponseCallback active)
            {
                try
                {
                    if (active.json != null && active.json != string.Empty && active.json != "null")
                    {
                        adConfig = LevelLoader.ParserDataFromJsonString<AdConfigData>(active.json).data;
                        if (adConfig != null)
                        {
                            // The ad list is requested only after a non-null configuration has
                            // been stored in adConfig.
                            HTTPClientMain.Instance.GET("/getAllAds/", HTTPData.CreateData(new string[] { "userId", "gameId" }, new string[] { userId, gameId }), delegate(HTTPResponseCallback callback)
                            {
                                if (callback.json != null && callback.json != string.Empty)
                                {
                                    Debug.Log(callback.json);
                                    gameList = LevelLoader.ParserDataFromJsonString<GameAdData>(callback.json).data.ToList();

                                    // Every ItemAd currently in the scene gets LoadAd and then
                                    // ReloadAd once the list is stored.
                                    var itemAds = GameObject.FindObjectsOfType<ItemAd>();
                                    if (itemAds.Length > 0)
                                    {
                                        for (int i = 0; i < itemAds.Length; i++)
                                        {
                                            itemAds[i].LoadAd();
                                            itemAds[i].ReloadAd();
                                        }
                                    }

                                    if (getCallback != null)
                                        getCallback();
                                }
                            });
                        }
                    }
                }
                catch (Exception)
                {
                    Debug.LogError("[FAIL] - Get HTTPData Failed");
                }
            });
	}

	public void PutViewAd(string adId){
		// The objectType, detail and type fields tell log entries apart, e.g. gameAd, the ad id
		// and view here, versus gameAd, the ad id and click in PutClickAd.
		HTTPClientMain.Instance.GET("/addLogs/", HTTPData.CreateData(new string[] { "objectType", "detail", "type", "userId" }, new string[] { "gameAd", adId, "view", userId }), delegate(HTTPResponseCallback callback)
        {
        });
	}

	public void PutClickAd(string adId){
		HTTPClientMain.Instance.GET("/addLogs/", HTTPData.CreateData(new string[] { "objectType", "detail", "type", "userId" }, new string[] { "gameAd", adId, "click", userId }), delegate(HTTPResponseCallback callback)
        {
        });
	}

	public void PingServer(){
		// Just calls LoadAd, which sends nothing once gameList has been filled.
		LoadAd();
	}

	public void PutActivePlayGame(){
        // Uses gameId as the detail of an activeInDay view entry; Start sends it on every run.
        HTTPClientMain.Instance.GET("/addLogs/", HTTPData.CreateData(new string[] { "objectType", "detail", "type", "userId" }, new string[] { "activeInDay", gameId, "view", userId }), delegate(HTTPResponseCallback callback)
        {
        });
	}
	
	public void PutViewExitGame(){
        // Exit and more-games entries carry no detail field.
        HTTPClientMain.Instance.GET("/addLogs/", HTTPData.CreateData(new string[] { "objectType", "type", "userId" }, new string[] { "exitGame", "view", userId }), delegate(HTTPResponseCallback callback)
        {
        });
	}
	
	public void PutClickInExitGame(){
        HTTPClientMain.Instance.GET("/addLogs/", HTTPData.CreateData(new string[] { "objectType", "type", "userId" }, new string[] { "clickInExitGame", "click", userId }), delegate(HTTPResponseCallback callback)
        {
        });
	}
	
	public void PutViewMoreGame(){
        HTTPClientMain.Instance.GET("/addLogs/", HTTPData.CreateData(new string[] { "objectType", "type", "userId" }, new string[] { "moregame", "view", userId }), delegate(HTTPResponseCallback callback)
        {
        });
	}
	
	public void PutClickInMoreGame(string adId){
        HTTPClientMain.Instance.GET("/addLogs/", HTTPData.CreateData(new string[] { "objectType", "detail", "type", "userId" }, new string[] { "clickAdInMoreGame", adId, "click", userId }), delegate(HTTPResponseCallback callback)
        {
        });
	}

	public void GetLeaderBoard(){

	}

    public void PutScore(int score)
    {

    }
}
}
