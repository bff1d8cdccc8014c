/*
 * Shows the current level, car and coin totals, and sends each menu button to another scene
 * through GoTo after a click sound. Start looks up the labels by object names and fills them from
 * GameData.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{

    UILabel lvlView;
    UILabel distanceView;
    UILabel coinsView;
    UILabel lvlName;
    UILabel carName;

    public GameObject loadScreen;

    GameData data;

    void Start()
    {
        data = GameData.Get();

        lvlView = GameObject.Find("Level").transform.Find("lvl").GetComponent<UILabel>();
        distanceView = GameObject.Find("Level").transform.Find("best").GetComponent<UILabel>();
        coinsView = GameObject.Find("countCoins").GetComponent<UILabel>();
        lvlName = GameObject.Find("Level").transform.Find("name").GetComponent<UILabel>();
        carName = GameObject.Find("Car").transform.Find("name").GetComponent<UILabel>();

        // currentLvl is 1-based, while currentCar's integer value indexes CAR_NAMES and its name
        // is used as the car sprite.
        lvlName.text = GameSettings.MAP_NAMES[data.currentLvl - 1];
        carName.text = GameSettings.CAR_NAMES[(int)data.currentCar];
        coinsView.text = data.coins.ToString();
        showInfoForLvl();

        GameObject.Find("Car").transform.Find("img").GetComponent<UISprite>().spriteName = data.currentCar.ToString();
    }

    void showInfoForLvl()
    {
        int distance = data.GetDistanceForLvl(data.currentLvl);
        // Integer division gives the next distance milestone. For example, with a step of 1000 and
        // a best of 2350, lvl is 3 and the target is 3000 m. A best of -1 still gives level 1.
        int lvl = distance / GameSettings.DISTANCE_FOR_LVL + 1;
        int lvlToDisatnce = lvl * GameSettings.DISTANCE_FOR_LVL;

        lvlView.text = "Level " + lvl.ToString() + ": got " + lvlToDisatnce.ToString() + "m";
        GameObject.Find("Level").transform.Find("img").GetComponent<UISprite>().spriteName = "TYPE_" + data.currentLvl.ToString();

        distanceView.text = "Best: " + distance.ToString() + "m";
    }
    public void onUpgradeClick()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        GoTo.LoadUpdate();
    }
    public void GoGame()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        loadScreen.SetActive(true);
        GoTo.LoadGame();
    }


    public void CarChoose()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        GoTo.LoadCars();
    }

    public void LvlChoose()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        GoTo.LoadLvls();
    }

    public void GoSettings()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        GoTo.LoadSettings();
    }

    public void GoShop()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        // Records the caller so the shop can return here.
        GoTo.preScene = "main menu";
        GoTo.LoadShop();
    }

    public void GoMore()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        // Tries the store-app link first and falls back to the web page only if that call throws.
        try
        {
            Application.OpenURL("market://search?q=pub:WelbeVel");
        }
        catch
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=WelbeVel");
        }
        Debug.Log("more");
    }

}
