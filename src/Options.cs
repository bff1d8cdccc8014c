/*
 * Shows the saved coin total on the options screen and returns to the main menu with a click
 * sound.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
    GameData data;

    UILabel coinsView;
    void Start()
    {
        data = GameData.Get();
        coinsView = GameObject.Find("countCoins").GetComponent<UILabel>();

        coinsView.text = data.coins.ToString();
    }

    public void GoMainMenu()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        GoTo.LoadMainMenu();
    }
}
