/*
 * Reads the current car's config once at Start and shows its four upgrade levels, the coins, the
 * car name and the prices. Each upgrade button calls buy with a reference to one level field of
 * that shared config, so one method raises whichever part was pressed. A successful buy takes the
 * coins, writes the config back through UpdateCar, saves, and redraws the levels.
 */
using UnityEngine;

/// <summary>
/// Car upgrade screen: the chosen car's engine, suspension, wheels and 4WD levels, each bought for
/// COINS_FOR_UPDATE up to MAX_UPDATE_LVL.
/// </summary>
public class Upgrade : MonoBehaviour
{
    /// <summary>
    /// Engine, suspension, wheels and 4WD, in the order of UPDATE_DESCRIPTION; each holds "lvl",
    /// "description" and "price" labels.
    /// </summary>
    public GameObject[] parts;
    public UILabel carName;
    public GameObject popupEmpty;
    private UILabel coinsView;
    private GameData data;
    private CarConfig config;

    private void Start()
    {
        data = GameData.Get();
        config = data.GetCarByType(data.currentCar);
        coinsView = GameObject.Find("countCoins").GetComponent<UILabel>();
        carName.text = GameSettings.CAR_NAMES[(int)data.currentCar];
        showLevels();
    }

    private void showLevels()
    {
        coinsView.text = data.coins.ToString();
        // parts must hold at most four entries, in this order, because i indexes this array and
        // UPDATE_DESCRIPTION alike.
        int[] levels = new int[] { config.engineLvl, config.suspensionLvl, config.wheelsLvl, config._4WDLvl };
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].transform.Find("lvl").GetComponent<UILabel>().text = levels[i] + "/" + GameSettings.MAX_UPDATE_LVL;
            parts[i].transform.Find("description").GetComponent<UILabel>().text = GameSettings.UPDATE_DESCRIPTION[i];
            parts[i].transform.Find("price").GetComponent<UILabel>().text = "Cost: " + GameSettings.COINS_FOR_UPDATE + " coins";
        }
    }

    public void UpgradeEngine() { buy(ref config.engineLvl); }
    public void UpgradeSuspension() { buy(ref config.suspensionLvl); }
    public void UpgradeWheels() { buy(ref config.wheelsLvl); }
    public void Upgrade4WD() { buy(ref config._4WDLvl); }

    private void buy(ref int lvl)
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        // The max check runs first, so a maxed part only plays the click and never shows the empty
        // popup.
        if (lvl >= GameSettings.MAX_UPDATE_LVL)
        {
            return;
        }
        // Strict less-than: coins exactly equal to the cost still buy, leaving zero.
        if (data.coins < GameSettings.COINS_FOR_UPDATE)
        {
            popupEmpty.SetActive(true);
            return;
        }
        data.coins -= GameSettings.COINS_FOR_UPDATE;
        lvl++;
        data.UpdateCar(config);
        data.save();
        showLevels();
    }

    public void closePopup()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        popupEmpty.SetActive(false);
    }

    public void GoMainMenu()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        GoTo.LoadMainMenu();
    }

    public void GoShop()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        // Set so that a GoBack from the shop returns to this screen.
        GoTo.preScene = "update";
        GoTo.LoadShop();
    }
}
