using System.Collections.Generic;
using Rooster;
using UnityEngine;

// The menu scenes, set up in code as the engine would load them: the objects, components and inspector fields the scripts read, blank art.
public static partial class Scenes
{
	public static void Load(string name)
	{
		switch (name)
		{
			case "LoadingScene": LoadingScene(); break;
			case "WorldScene": WorldScene(); break;
			case "UpgradeScene": UpgradeScene(); break;
			case "ShopScene": ShopScene(); break;
			case "AchievementScene": AchievementScene(); break;
			case "TowerInfoScene": TowerInfoScene(); break;
			case "GameScene": GameScene(); break;
			default: Debug.LogError("no scene " + name); break;
		}
	}

	static Transform Root() { return Build.Go("UI Root").transform; }

	static void LoadingScene()
	{
		Build.Add<LoadingManager>("LoadingManager", Root()).txtLoading = Build.Label("TxtLoading", null, "Loading");
	}

	// TowerConfig, kept across scenes by its own code, with the game context on the same object.
	public static void Config()
	{
		if (Object.FindObjectOfType<TowerConfig>() != null) return;
		var config = Build.Add<TowerConfig>("TowerConfig");
		config.towerList = Prefabs.Towers;
		config.towerItemList = Prefabs.TowerItems;
		config.gameObject.AddComponent<GameContext>();
	}

	static void WorldScene()
	{
		Config();
		var ui = Root();
		var map = Build.Add<UIMapManager>("UIMapManager", ui);
		map.gridMap = Build.Add<UIGrid>("Map", ui);
		map.levelItems = new List<UILevelItem>();
		for (int i = 1; i <= Constants.MAX_LEVEL; i++)
		{
			var item = Build.Add<UISprite>("Level" + i, map.gridMap.transform);
			Build.Label("TxtNumberLevel", item.transform);
			var star = Build.Add<UIGrid>("star", item.transform);
			for (int s = 1; s <= 3; s++) Build.Sprite("Star" + s, star.transform, "star");
			map.levelItems.Add(item.gameObject.AddComponent<UILevelItem>());
			item.gameObject.SetActive(false);
		}
		map.noticeObj = Build.Go("Notice", ui);
		map.txtNotification = Build.Label("TxtNotification", map.noticeObj.transform);
		var panel = Build.Add<PanelGameMode>("PanelGameMode", ui);
		panel.gridGameMode = Build.Add<UIGrid>("GridGameMode", panel.transform);
		panel.gridGameMode.transform.localPosition = new Vector3(0, -500, 0);
		Build.Add<MapBound>("MapBound", ui);
		Build.SettingsPopup(ui);
		Build.ConfirmPopup(ui);
		var ads = Build.Add<RoosterAdManager>("RoosterAdManager");
		ads.userId = "player";
		ads.gameId = "td2";
		ads.autoLoadAd = ads.autoLoadAdBg = true;
		ads.urlAdBg = HTTPClientMain.address + "/ad1.png";
		for (int i = 0; i < 2; i++)
		{
			var slot = Build.Add<ItemAd>("Ad" + i, ui);
			slot.index = i;
			slot.title = Build.Label("Title", slot.transform);
		}
		Build.Add<OpenIABEventManager>("OpenIABEventManager");
		Resources.Register("CrossAdsManager", CrossAds().gameObject);
	}

	static CrossAdsManager CrossAds()
	{
		var cross = Build.Prefab<CrossAdsManager>("CrossAdsManager");
		cross.adsIcon = Build.Add<UITexture>("AdsIcon", cross.transform);
		cross.adsScroolView = Build.Go("AdsList", cross.transform);
		cross.crossAdsGrid = Build.Add<UIGrid>("Grid", cross.adsScroolView.transform);
		var row = Build.Prefab<CrossAdsItem>("CrossAdsItem");
		row.lbTitle = Build.Label("LbTitle", row.transform);
		cross.crossAdsItemPrefab = Build.Done(row);
		return Build.Done(cross);
	}

	static void UpgradeScene()
	{
		Config();
		var ui = Root();
		Build.Add<MenuManager>("MenuManager", ui);
		var sel = Build.Add<SelectionManager>("SelectionManager", ui);
		sel.gridTower = Build.Add<UIGrid>("GridTower", sel.transform);
		sel.gridPutTower = Build.Add<UIGrid>("GridPutTower", sel.transform);
		sel.txtMoney = Build.Label("TxtMoney", sel.transform);
		sel.tutorial = Build.Go("Tutorial", sel.transform);
		Build.Label("TxtTutorial", sel.tutorial.transform, "Tap a bought tower to equip it, tap a slot to unequip it.");
		sel.selectionItemList = new List<SelectionItem>();
		for (int i = 1; i <= 5; i++)
		{
			var slot = Build.Add<SelectionItem>("Slot" + i, sel.gridPutTower.transform);
			slot.iconSprite = Build.Add<UISprite>("Icon", slot.transform);
			slot.txtCost = Build.Label("TxtCost", slot.transform);
			slot.iconSprite.gameObject.SetActive(false);
			slot.txtCost.gameObject.SetActive(false);
			sel.selectionItemList.Add(slot);
		}
		var row = Build.Prefab<TowerSelectionItem>("TowerSelectionItem");
		row.txtName = Build.Label("TxtName", row.transform);
		row.txtDescription = Build.Label("TxtDescription", row.transform);
		row.txtCost = Build.Label("TxtCost", row.transform);
		row.txtCostBuy = Build.Label("TxtCostBuy", row.transform);
		row.icon = Build.Add<UISprite>("Icon", row.transform);
		row.buttonBuy = Build.Go("BtnBuy", row.transform);
		row.khungicon = Build.Add<UISprite>("Frame", row.transform);
		row.lightSelect = Build.Sprite("LightSelect", row.transform, "light_select");
		row.lightSelect.gameObject.SetActive(false);
		sel.towerPrefap = Build.Done(row);

		var up = Build.Add<UpgradesManager>("UpgradesManager", ui);
		up.gridTower = Build.Add<UIGrid>("GridUpgrade", up.transform);
		var icon = Build.Prefab<UISprite>("TowerIcon");
		up.towerPrefap = icon.gameObject.AddComponent<TowerIcon>();
		Build.Done(icon);
		var panel = Build.Add<PanelUpgrade>("PanelUpgrade", ui);
		panel.avatar = Build.Add<UISprite>("Avatar", panel.transform);
		panel.lbTowerName = Build.Label("LbTowerName", panel.transform);
		panel.lbDescription = Build.Label("LbDescription", panel.transform);
		panel.lbCost = Build.Label("LbCost", panel.transform);
		panel.stars = new GameObject[3];
		for (int i = 0; i < 3; i++) panel.stars[i] = Build.Sprite("Star" + (i + 1), panel.transform, "star").gameObject;
		Build.ConfirmPopup(ui);
	}

	static void ShopScene()
	{
		var ui = Root();
		var shop = Build.Add<ShopManager>("ShopManager", ui);
		shop.txtMoney = Build.Label("TxtMoney", shop.transform);
		var packs = new[] { (0.99f, 1000), (1.99f, 2500), (4.99f, 7000), (9.99f, 15000) };
		for (int i = 0; i < packs.Length; i++)
		{
			var item = Build.Add<ShopItem>("Pack" + (i + 1), shop.transform);
			item.sku = "coin_pack_" + (i + 1);
			(item.money, item.cost) = packs[i];
			Build.Label("TxtMoney", item.transform);
			Build.Label("TxtCost", item.transform);
		}
		Build.ConfirmPopup(ui);
	}

	static void AchievementScene()
	{
		var ui = Root();
		var manager = Build.Add<AchievementSceneManager>("AchievementSceneManager", ui);
		manager.gridMain = Build.Add<UIGrid>("Grid", manager.transform);
		manager.txtMoney = Build.Label("TxtMoney", manager.transform);
		var row = Build.Prefab<AchievementItem>("AchievementItem");
		row.txtDescription = Build.Label("TxtDescription", row.transform);
		row.buttonGetReward = Build.Go("BtnReward", row.transform);
		row.iconTick = Build.Sprite("Tick", row.transform, "tick");
		row.txtReward = Build.Label("TxtReward", row.transform);
		row.txtCoinReward = Build.Label("TxtCoinReward", row.transform);
		manager.itemPref = Build.Done(row);
		Build.ConfirmPopup(ui);
	}

	static void TowerInfoScene()
	{
		Config();
		var ui = Root();
		var scene = Build.Add<TowerInfoScene>("TowerInfoScene", ui);
		scene.gridMain = Build.Add<UIGrid>("Grid", scene.transform);
		var row = Build.Prefab<TowerInfoItem>("TowerInfoItem");
		row.iconTower = Build.Add<UISprite>("Icon", row.transform);
		row.txtTowerName = Build.Label("TxtTowerName", row.transform);
		row.txtAttack = Build.Label("TxtAttack", row.transform);
		row.txtRange = Build.Label("TxtRange", row.transform);
		row.txtTimeAttack = Build.Label("TxtTimeAttack", row.transform);
		row.txtTimeImpact = Build.Label("TxtTimeImpact", row.transform);
		row.txtUpgrade1 = Build.Label("TxtUpgrade", row.transform);
		row.txtCost = Build.Label("TxtCost", row.transform);
		scene.towerInfoPref = Build.Done(row).gameObject;
	}
}
