/*
 * xUnit checks of the save data, the settings tables and the menu scenes, driven through Play's
 * text commands and read back through GameData.Get, scene names and shown objects. Each test
 * begins with Play.Fresh. Changes are made through GameData or PlayerPrefs, then a scene is loaded
 * or restarted, and labels, sprites, popups and saved values are compared. Restart and Coins are
 * the shared setup; Out captures console text, which is where OpenURL and purchase starts become
 * visible.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static GameData Data => GameData.Get();
	static string Scene => Application.loadedLevelName;
	/// <summary>
	/// True while an object is found at the path; popups and lists hidden by a scene count as not
	/// shown.
	/// </summary>
	static bool Shown(string path) => Play.Obj(path) != null;

	static void Restart()
	{
		// Play.Restart plus one frame, so the main menu has built its labels before they are read.
		Play.Restart();
		Play.Run("frames 1");
	}

	static string Out(params string[] lines)
	{
		// Swaps Console.Out for a StringWriter while the commands run; the finally puts the old
		// writer back even when a command throws, so later output is not lost into this writer.
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { Play.Run(lines); } finally { Console.SetOut(was); }
		return w.ToString();
	}

	static void Coins(int n)
	{
		// Saves at once, so the amount reaches scenes loaded or restarted afterwards.
		Data.coins = n;
		Data.save();
	}

	[Fact]
	public void FirstStartCreatesTheSaveAndTheNextStartLoadsIt()
	{
		Play.Fresh();
		// The first start has already written the save under save_0001 as JSON with 0 coins.
		Assert.Contains("\"coins\":0", PlayerPrefs.GetString("save_0001"));
		Restart();
		GameData d = Data;
		Assert.Equal(0, d.coins);
		Assert.True(d.sfx && d.music);
		Assert.Equal(CarConfig.Type.TYPE_1, d.currentCar);
		Assert.Equal(0, d.GetDistanceForLvl(1));
		Assert.Single(d.levels);
		CarConfig car = Assert.Single(d.cars).Value;
		// The one owned car starts at level 1 in all four upgrades.
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { car.engineLvl, car.wheelsLvl, car.suspensionLvl, car._4WDLvl });
		d.coins = 4321;
		d.SetDistanceForLvl(1, 700);
		d.save();
		Restart();
		Assert.Equal("4321", Play.Text("countCoins"));
		Assert.Equal("Best: 700m", Play.Text("Level/best"));
	}

	[Fact]
	public void SaveThatDoesNotParseFallsBackToDefaults()
	{
		Play.Fresh();
		// A truncated JSON save falls back to defaults (0 coins, the Jeep, distance 0), and the
		// save is rewritten in good form.
		PlayerPrefs.SetString("save_0001", "{\"coins\":12,\"levels\":[");
		Restart();
		Assert.Equal("0", Play.Text("countCoins"));
		Assert.Equal("Jeep", Play.Text("Car/name"));
		Assert.Equal(0, Data.GetDistanceForLvl(1));
		Assert.Contains("\"coins\":0", PlayerPrefs.GetString("save_0001"));
	}

	[Fact]
	public void RecordsUnlocksAndCarsFollowTheRules()
	{
		Play.Fresh();
		GameData d = Data;
		// SetDistanceForLvl returns true only for a new best. 300 after nothing is true, a second
		// 300 and then 200 are false, and 300 stays.
		Assert.True(d.SetDistanceForLvl(1, 300));
		Assert.False(d.SetDistanceForLvl(1, 300));
		Assert.False(d.SetDistanceForLvl(1, 200));
		Assert.Equal(300, d.GetDistanceForLvl(1));
		// -1 marks a map that is not unlocked, yet setting a distance on it still succeeds and is
		// kept.
		Assert.Equal(-1, d.GetDistanceForLvl(3));
		Assert.True(d.SetDistanceForLvl(3, 50));
		Assert.Equal(50, d.GetDistanceForLvl(3));

		// Unlocking sets the distance to 0. A second unlock of the same map throws
		// ArgumentException and leaves the 0 as it is.
		d.UnlockLvl(2);
		Assert.Equal(0, d.GetDistanceForLvl(2));
		Assert.Throws<ArgumentException>(() => d.UnlockLvl(2));
		Assert.Equal(0, d.GetDistanceForLvl(2));

		Assert.Null(d.GetCarByType(CarConfig.Type.TYPE_5));
		// UnlockCar takes an index from 0, so 4 gives TYPE_5 at engine level 1. Index 0, the Jeep
		// owned from the start, throws.
		d.UnlockCar(4);
		Assert.Equal(1, d.GetCarByType(CarConfig.Type.TYPE_5).engineLvl);
		Assert.Throws<ArgumentException>(() => d.UnlockCar(0));

		// A config of an owned type replaces its entry: the count stays 2 and the Jeep's engine
		// becomes 7.
		d.UpdateCar(new CarConfig(CarConfig.Type.TYPE_1) { engineLvl = 7 });
		Assert.Equal(2, d.cars.Count);
		Assert.Equal(7, d.GetCarByType(CarConfig.Type.TYPE_1).engineLvl);
	}

	[Fact]
	public void GameSettingsTablesGiveCoinsAndPitch()
	{
		Play.Fresh();
		// Coin rewards: level 0 gives 50 and level 6 gives 850. Higher levels stay at 850, and a
		// negative level gives 0.
		Assert.Equal(50, GameSettings.GetCoinsByLvl(0));
		Assert.Equal(850, GameSettings.GetCoinsByLvl(6));
		Assert.Equal(850, GameSettings.GetCoinsByLvl(7));
		Assert.Equal(850, GameSettings.GetCoinsByLvl(40));
		Assert.Equal(0, GameSettings.GetCoinsByLvl(-1));
		// Engine pitch steps by car type: 0.2, 0.3 or 0.4 for the listed types.
		foreach (int t in new[] { 4, 5, 7, 9 }) Assert.Equal(0.2f, GameSettings.GetPithByCarType((CarConfig.Type)t));
		foreach (int t in new[] { 0, 1, 2, 3 }) Assert.Equal(0.3f, GameSettings.GetPithByCarType((CarConfig.Type)t));
		foreach (int t in new[] { 6, 8 }) Assert.Equal(0.4f, GameSettings.GetPithByCarType((CarConfig.Type)t));
	}

	[Fact]
	public void MainMenuShowsTheSaveAndGoesToTheGame()
	{
		Play.Fresh();
		GameData d = Data;
		// Map 2 is unlocked with a best of 2500 and chosen, and the car at index 3 (TYPE_4) is
		// bought and chosen, before the menu is loaded to show them.
		d.UnlockLvl(2);
		d.SetDistanceForLvl(2, 2500);
		d.currentLvl = 2;
		d.UnlockCar(3);
		d.currentCar = CarConfig.Type.TYPE_4;
		Coins(1234);
		Play.Run("load \"main menu\"");
		Assert.Equal("Twilight", Play.Text("Level/name"));
		Assert.Equal("Level 6: got 3000m", Play.Text("Level/lvl"));
		Assert.Equal("Best: 2500m", Play.Text("Level/best"));
		Assert.Equal("TYPE_2", Play.Get<UISprite>("Level/img").spriteName);
		Assert.Equal("Race car", Play.Text("Car/name"));
		Assert.Equal("TYPE_4", Play.Get<UISprite>("Car/img").spriteName);
		Assert.Equal("1234", Play.Text("countCoins"));
		// GoGame shows the load screen first; the game scene is current two frames later.
		Assert.False(Shown("loadScreen"));
		Play.Run("send MainMenu GoGame");
		Assert.True(Shown("loadScreen"));
		Play.Run("frames 2");
		Assert.Equal("game", Scene);
	}

	[Fact]
	public void MainMenuButtonsLoadTheirScenes()
	{
		Play.Fresh();
		// Each pair is a MainMenu message and the scene it should load; the menu is reloaded
		// before each send.
		foreach (var (method, scene) in new[] { ("CarChoose", "cars"), ("LvlChoose", "levels"), ("GoSettings", "settings"), ("onUpgradeClick", "update"), ("GoShop", "shop") })
		{
			Play.Run("load \"main menu\"", "send MainMenu " + method, "frames 2");
			Assert.Equal(scene, Scene);
		}
		// The loop ends in the shop, whose GoBack returns to the main menu.
		Play.Run("send Shop GoBack", "frames 2");
		Assert.Equal("main menu", Scene);
		// GoMore's store link shows up as the stub's OpenURL console line.
		Assert.Contains("OpenURL: market://search?q=pub:WelbeVel", Out("send MainMenu GoMore"));
	}

	[Fact]
	public void GarageListsTheCarsAndBuysAndChoosesOne()
	{
		Play.Fresh();
		Coins(1000);
		Play.Run("load cars");
		Assert.Equal(10, Play.Obj("CarList").transform.childCount);
		Assert.Equal("Jeep", Play.Text("CarList/0/Name"));
		Assert.Equal("Extreme 4x4", Play.Text("CarList/9/Name"));
		Assert.Equal("TYPE_3", Play.Get<UISprite>("CarList/2/icon").spriteName);
		Assert.False(Play.Obj("CarList/0/LockView").activeSelf);
		Assert.Equal("Cost: 1\u00a0000  Coins", Play.Text("CarList/2/LockView/price"));
		UICenterOnChild centre = Play.Get<UICenterOnChild>("CarListView");
		// The list opens centred on the second car.
		Assert.Same(Play.Obj("CarList/1"), centre.centeredObject);

		// The first click on a locked car centres it; a second click on the centred car opens the
		// buy popup.
		Play.Run("click CarList/2/bg");
		Assert.Same(Play.Obj("CarList/2"), centre.centeredObject);
		Assert.False(Shown("popupBuy"));
		Play.Run("click CarList/2/bg");
		Assert.Equal(GameSettings.CAR_DESCRIPTIONS[2], Play.Text("popupBuy/description"));
		Assert.Equal("Unlock cost: 1000 coins", Play.Text("popupBuy/price"));
		// 1000 coins buy exactly this car, leaving 0. After a restart the menu shows it chosen and
		// the coins still 0.
		Play.Run("send Cars BuyCar");
		Assert.False(Shown("popupBuy"));
		Assert.Equal("0", Play.Text("countCoins"));
		Assert.False(Play.Obj("CarList/2/LockView").activeSelf);
		Restart();
		Assert.Equal("Hovercraft", Play.Text("Car/name"));
		Assert.Equal("0", Play.Text("countCoins"));

		// Two clicks on an owned car choose it and return to the main menu, and the choice
		// survives a restart.
		Play.Run("load cars", "click CarList/0/bg", "click CarList/0/bg", "frames 2");
		Assert.Equal("main menu", Scene);
		Assert.Equal("Jeep", Play.Text("Car/name"));
		Restart();
		Assert.Equal(CarConfig.Type.TYPE_1, Data.currentCar);
	}

	[Fact]
	public void GarageRefusesALockedCarBeyondTheCoins()
	{
		Play.Fresh();
		// 999 is one coin short of the 1000 price. The click opens popupEmpty instead of the buy
		// popup and hides the list; closing the popup brings the list back and changes nothing.
		Coins(999);
		Play.Run("load cars", "click CarList/1/bg");
		Assert.True(Shown("popupEmpty"));
		Assert.False(Shown("popupBuy"));
		Assert.False(Shown("CarList"));
		Play.Run("send Cars closePopup");
		Assert.False(Shown("popupEmpty"));
		Assert.True(Shown("CarList"));
		Assert.Equal(999, Data.coins);
		Assert.Null(Data.GetCarByType(CarConfig.Type.TYPE_2));
		// Shop's GoBack returns to the scene it was opened from, here cars.
		Play.Run("send Cars GoShop", "frames 2", "send Shop GoBack", "frames 2");
		Assert.Equal("cars", Scene);
		Play.Run("send Cars GoMainMenu", "frames 2");
		Assert.Equal("main menu", Scene);
	}

	[Fact]
	public void MapPickerListsTheMapsAndBuysAndChoosesOne()
	{
		Play.Fresh();
		Coins(100000);
		Play.Run("load levels");
		Assert.Equal(5, Play.Obj("LvlList").transform.childCount);
		Assert.Equal("Rocks", Play.Text("LvlList/4/Name"));
		Assert.Equal("TYPE_4", Play.Get<UISprite>("LvlList/3/icon").spriteName);
		Assert.False(Play.Obj("LvlList/0/LockView").activeSelf);
		// The map price is 80 000; one click on a locked map opens its buy popup straight away.
		Assert.Equal("Cost: 80\u00a0000  Coins", Play.Text("LvlList/1/LockView/price"));
		Assert.Same(Play.Obj("LvlList/1"), Play.Get<UICenterOnChild>("LvlListView").centeredObject);

		Play.Run("click LvlList/1/bg");
		Assert.Equal(GameSettings.MAP_DESCRIPTIONS[1], Play.Text("popupBuy/description"));
		Assert.Equal("Unlock cost: 80000 coins", Play.Text("popupBuy/price"));
		// 100000 - 80000 = 20000 coins left. After a restart the new map is chosen with a best of
		// 0.
		Play.Run("send Levels BuyLvl");
		Assert.Equal("20000", Play.Text("countCoins"));
		Assert.False(Play.Obj("LvlList/1/LockView").activeSelf);
		Restart();
		Assert.Equal("Twilight", Play.Text("Level/name"));
		Assert.Equal("Best: 0m", Play.Text("Level/best"));

		// Two clicks on the first map choose it again and return to the main menu.
		Play.Run("load levels", "click LvlList/0/bg", "click LvlList/0/bg", "frames 2");
		Assert.Equal("main menu", Scene);
		Assert.Equal("Green hills", Play.Text("Level/name"));
	}

	[Fact]
	public void MapPickerRefusesALockedMapBeyondTheCoins()
	{
		Play.Fresh();
		// 79999 is one coin below the map price, so the map stays locked (-1) and the coins are
		// untouched.
		Coins(79999);
		Play.Run("load levels", "click LvlList/1/bg");
		Assert.True(Shown("popupEmpty"));
		Assert.False(Shown("popupBuy"));
		Play.Run("send Levels closePopup");
		Assert.True(Shown("LvlList"));
		Assert.Equal(-1, Data.GetDistanceForLvl(2));
		Assert.Equal(79999, Data.coins);
		// Shop's GoBack returns to levels here.
		Play.Run("send Levels GoShop", "frames 2", "send Shop GoBack", "frames 2");
		Assert.Equal("levels", Scene);
		Play.Run("send Levels GoToMainMenu", "frames 2");
		Assert.Equal("main menu", Scene);
	}

	[Fact]
	public void CoinShopListsPacksAndStartsAnUnpaidPurchase()
	{
		Play.Fresh();
		Play.Run("send MainMenu GoShop", "frames 2");
		Assert.Equal(6, Play.Obj("coinsList").transform.childCount);
		Assert.Equal("100\u00a0000 ", Play.Text("coinsList/0/coins"));
		Assert.Equal("8\u00a0000\u00a0000 ", Play.Text("coinsList/5/coins"));
		Assert.Equal("2.99", Play.Text("coinsList/1/price"));
		Assert.Equal("-25%", Play.Text("coinsList/1/discount"));
		// A pack click only starts the purchase, as the printed Unibiller line shows. 200000 is
		// recorded in coinsbought, but the coins stay 0 because no payment completes.
		Assert.Contains("Unibiller: purchase of mh.pack2", Out("click coinsList/1/bg"));
		Assert.Equal(200000, Data.coinsbought);
		Assert.Equal(0, Data.coins);
		Assert.Equal("0", Play.Text("countCoins"));

		// ShowPopup hides the panel while the popup is up, and HidePopup reverses that.
		Play.Run("send Shop ShowPopup");
		Assert.True(Shown("popup"));
		Assert.False(Shown("panel"));
		Play.Run("send Shop HidePopup");
		Assert.False(Shown("popup"));
		Assert.True(Shown("panel"));
		Play.Run("send Shop GoBack", "frames 2");
		Assert.Equal("main menu", Scene);
	}

	[Fact]
	public void SettingsShowCoinsAndGoBack()
	{
		Play.Fresh();
		Coins(777);
		// The settings scene shows the saved coin count.
		Play.Run("load settings");
		Assert.Equal("777", Play.Text("countCoins"));
		Play.Run("send Options GoMainMenu", "frames 2");
		Assert.Equal("main menu", Scene);
	}

	[Fact]
	public void UpgradeBuysALevelUpToTheMaxAndTheNextRunUsesIt()
	{
		Play.Fresh();
		Coins(30000);
		// 30000 coins cover one engine upgrade (30000 to 10000, so it costs 20000). A second
		// upgrade is refused with popupEmpty and the level stays 2/10; closing the popup hides it.
		Play.Run("send MainMenu onUpgradeClick", "frames 2");
		Assert.Equal("Jeep", Play.Text("carName"));
		Assert.Equal(GameSettings.UPDATE_DESCRIPTION[3], Play.Text("4WD/description"));
		Assert.Equal("Cost: 20000 coins", Play.Text("wheels/price"));
		Play.Run("send Upgrade UpgradeEngine");
		Assert.Equal("2/10", Play.Text("engine/lvl"));
		Assert.Equal("10000", Play.Text("countCoins"));
		Play.Run("send Upgrade UpgradeEngine");
		Assert.True(Shown("popupEmpty"));
		Assert.Equal("2/10", Play.Text("engine/lvl"));
		Play.Run("send Upgrade closePopup");
		Assert.False(Shown("popupEmpty"));
		// The upgrade and the spent coins were saved, as a restart shows.
		Restart();
		Assert.Equal(10000, Data.coins);
		Assert.Equal(2, Data.GetCarByType(CarConfig.Type.TYPE_1).engineLvl);

		// With suspension already at the maximum, an upgrade changes nothing: it stays 10/10, no
		// coins are spent and no popup appears.
		Data.GetCarByType(CarConfig.Type.TYPE_1).suspensionLvl = GameSettings.MAX_UPDATE_LVL;
		Coins(20000);
		Play.Run("load update", "send Upgrade UpgradeSuspension");
		Assert.Equal("10/10", Play.Text("suspension/lvl"));
		Assert.Equal("20000", Play.Text("countCoins"));
		Assert.False(Shown("popupEmpty"));
		// Shop's GoBack returns to update here.
		Play.Run("send Upgrade GoShop", "frames 2", "send Shop GoBack", "frames 2");
		Assert.Equal("update", Scene);
		Play.Run("send Upgrade GoMainMenu", "frames 2", "send MainMenu GoGame", "frames 2");
		// The next run's car gets the engine level as speedLvl 2.
		Assert.Equal(2, Play.Get<Car>("car_01").speedLvl);
	}

	[Fact]
	public void RatingRequestShowsOnlyWhenAskedAndLaterClearsTheRequest()
	{
		Play.Fresh();
		Assert.False(Shown("ratebox"));
		// A rateasking of 1 makes the main menu show the rating box.
		PlayerPrefs.SetInt("rateasking", 1);
		Play.Run("load \"main menu\"");
		Assert.True(Shown("ratebox"));
		Play.Run("click ratebox/later");
		Assert.False(Shown("ratebox"));
		// Default -1 tells a missing key apart from a stored 0. "Later" clears the request to 0
		// and leaves rateaskingnever unset, so the next menu shows no box.
		Assert.Equal(0, PlayerPrefs.GetInt("rateasking", -1));
		Assert.Equal(-1, PlayerPrefs.GetInt("rateaskingnever", -1));
		Play.Run("load \"main menu\"");
		Assert.False(Shown("ratebox"));
	}

	[Fact]
	public void RatingNeverAndYesStopAskingAndYesOpensTheStore()
	{
		Play.Fresh();
		// Only the value 1 shows the box; 2 does not.
		PlayerPrefs.SetInt("rateasking", 2);
		Play.Run("load \"main menu\"");
		Assert.False(Shown("ratebox"));
		PlayerPrefs.SetInt("rateasking", 1);
		// "Never" also stores rateaskingnever 1.
		Play.Run("load \"main menu\"", "click ratebox/never");
		Assert.False(Shown("ratebox"));
		Assert.Equal(0, PlayerPrefs.GetInt("rateasking", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("rateaskingnever"));
		// DeleteAll clears rateaskingnever, so "yes" is tested from a clean slate; it opens the
		// store page and stores the same flags as "never".
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("rateasking", 1);
		Assert.Contains("OpenURL: market://details?id=com.vg.mountainclimb", Out("load \"main menu\"", "click ratebox/yes"));
		Assert.False(Shown("ratebox"));
		Assert.Equal(0, PlayerPrefs.GetInt("rateasking", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("rateaskingnever"));
	}

	[Fact]
	public void SpecialOfferShowsOnlyWhileOfferedAndBuyStartsAnUnpaidPurchase()
	{
		Play.Fresh();
		Assert.False(Shown("saleitem"));
		// An offer flag of 1 shows the sale item. Buy starts an unpaid purchase that records
		// 200000 bought, leaves the coins at 0 and clears the flag to 0.
		PlayerPrefs.SetInt("specialoffer", 1);
		Play.Run("load \"main menu\"");
		Assert.True(Shown("saleitem"));
		Assert.Contains("Unibiller: purchase of mh.specialoffer", Out("click saleitem/buy"));
		Assert.False(Shown("saleitem"));
		Assert.Equal(200000, Data.coinsbought);
		Assert.Equal(0, Data.coins);
		Assert.Equal(0, PlayerPrefs.GetInt("specialoffer", -1));
	}

	[Fact]
	public void SpecialOfferCloseClearsTheOffer()
	{
		Play.Fresh();
		PlayerPrefs.SetInt("specialoffer", 1);
		// Closing clears the offer without buying, and the next menu load leaves it hidden.
		Play.Run("load \"main menu\"", "click saleitem/close");
		Assert.False(Shown("saleitem"));
		Assert.Equal(0, PlayerPrefs.GetInt("specialoffer", -1));
		Assert.Equal(0, Data.coinsbought);
		Play.Run("load \"main menu\"");
		Assert.False(Shown("saleitem"));
	}

	[Fact]
	public void HouseAdShowsTheBannerAndOpensItsLink()
	{
		Play.Fresh();
		// Two frames let the house ad load its banner. Its material must be the one on the banner
		// texture and carry a texture; a click opens the landing link after two frames.
		Play.Run("frames 2");
		houseadnew ad = Play.Get<houseadnew>("housead");
		UITexture banner = Play.Get<UITexture>("housead");
		Assert.Same(ad.tempmat, banner.material);
		Assert.NotNull(ad.tempmat.mainTexture);
		Assert.Contains("OpenURL: " + HouseAdServer.LandingUrl, Out("click housead", "frames 2"));
	}
}
