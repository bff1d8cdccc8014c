// The menu scenes built in code: only the objects, components and inspector values their scripts look up or read.
using UnityEngine;
using static Build;

public static class Menus
{
	/// <summary>
	/// Registers six scenes; settings needs only a coin label and an Options component, so its
	/// builder is written inline.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes["main menu"] = MainMenuScene;
		Engine.Scenes["cars"] = CarsScene;
		Engine.Scenes["levels"] = LevelsScene;
		Engine.Scenes["shop"] = ShopScene;
		Engine.Scenes["settings"] = () => { Label("countCoins"); Obj("Options").With<Options>(); };
		Engine.Scenes["update"] = UpdateScene;
	}

	static tk2dButton Button(string name, GameObject parent) => Obj(name, parent).With<tk2dButton>();

	static void MainMenuScene()
	{
		// Level and Car both get a label called name, so that label must be reached through its
		// parent.
		GameObject level = Obj("Level"), car = Obj("Car");
		foreach (string n in new[] { "lvl", "best", "name" }) Label(n, level);
		Obj("img", level).With<UISprite>();
		Label("name", car);
		Obj("img", car).With<UISprite>();
		Label("countCoins");
		// Starts inactive; MainMenu gets it through its field.
		GameObject loadScreen = Obj("loadScreen", null, false);
		Obj("MainMenu").With<MainMenu>(m => m.loadScreen = loadScreen);

		GameObject rate = Obj("ratebox");
		rate.With<ratebox>(r => { r.later = Button("later", rate); r.nothanks = Button("never", rate); r.yes = Button("yes", rate); });
		GameObject sale = Obj("saleitem");
		// These are the offer values as the screen reads them: 200000 coins for the
		// mh.specialoffer purchase.
		sale.With<saleitem>(s => { s.closebutton = Button("close", sale); s.button = Button("buy", sale); s.coins = 200000; s.IapId = "mh.specialoffer"; });
		GameObject ad = Obj("housead");
		tk2dButton adButton = ad.With<tk2dButton>();
		// The ad's button is on the ad object itself, not on a child.
		ad.With<houseadnew>(h => { h.button = adButton; h.tempmat = new Material(); });
	}

	/// <summary>A picker list (Cars, Levels): a registered button template, the list with UIGrid under a
	/// UICenterOnChild, the inactive popups and the coin count.</summary>
	static (GameObject button, GameObject list, GameObject buy, GameObject empty, UILabel description, UILabel price) Picker(string list, string template)
	{
		// The template is built as a scene object and then registered, for example CarButton under
		// ui/CarButton, for the screen to load.
		GameObject button = Obj(template);
		Obj("bg", button).With<UIEventTrigger>();
		Obj("icon", button).With<UISprite>();
		Label("Name", button);
		Label("price", Obj("LockView", button));
		Resources.Register("ui/" + template, button);

		GameObject view = Obj(list + "View");
		view.With<UICenterOnChild>();
		GameObject grid = Obj(list, view);
		grid.With<UIGrid>();
		GameObject buy = Obj("popupBuy", null, false);
		Label("countCoins");
		// Tuple items are made left to right, so popupEmpty exists before the description and
		// price labels, which go under the inactive popupBuy.
		return (button, grid, buy, Obj("popupEmpty", null, false), Label("description", buy), Label("price", buy));
	}

	static void CarsScene()
	{
		// Cars and Levels get the same picker parts, only under different field names.
		var p = Picker("CarList", "CarButton");
		Obj("Cars").With<Cars>(c =>
		{
			c.CarButton = p.button; c.CarList = p.list; c.popupBuy = p.buy; c.popupEmpty = p.empty;
			c.descriptionView = p.description; c.priceView = p.price;
		});
	}

	static void LevelsScene()
	{
		var p = Picker("LvlList", "LvlButton");
		Obj("Levels").With<Levels>(l =>
		{
			l.LvlButton = p.button; l.LvlList = p.list; l.popupBuy = p.buy; l.popupEmpty = p.empty;
			l.descriptionLvl = p.description; l.priceLvl = p.price;
		});
	}

	static void ShopScene()
	{
		GameObject button = Obj("CoinButton");
		Obj("bg", button).With<UIEventTrigger>();
		foreach (string n in new[] { "coins", "price", "discount" }) Label(n, button);
		// Same pattern as the pickers' templates: the button is registered under ui/CoinButton.
		Resources.Register("ui/CoinButton", button);

		GameObject panel = Obj("panel"), popup = Obj("popup", null, false), list = Obj("coinsList", panel);
		list.With<UIGrid>();
		// countCoins is a top-level label in each menu scene, under the name the screens look it
		// up by, as Upgrade does in Start.
		Label("countCoins");
		Obj("fg").With<UISprite>();
		Obj("Shop").With<Shop>(s => { s.coinButton = button; s.coinsList = list; s.popup = popup; s.panel = panel; });
	}

	static void UpdateScene()
	{
		// Order matters: Upgrade matches these parts by index to its engine, suspension, wheels
		// and 4WD levels and to UPDATE_DESCRIPTION.
		GameObject[] parts = { Obj("engine"), Obj("suspension"), Obj("wheels"), Obj("4WD") };
		foreach (GameObject part in parts) foreach (string n in new[] { "lvl", "description", "price" }) Label(n, part);
		UILabel carName = Label("carName");
		Label("countCoins");
		GameObject empty = Obj("popupEmpty", null, false);
		Obj("Upgrade").With<Upgrade>(u => { u.parts = parts; u.carName = carName; u.popupEmpty = empty; });
	}
}
