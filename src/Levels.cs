/*
 * Builds the level-selection carousel: five buttons from a prefab, locked levels shown with their
 * price, centered on the second button. Clicking an off-center button centers it. Clicking the
 * centered one either selects an unlocked level and returns to the main menu, or opens the
 * not-enough-coins popup or the buy popup. BuyLvl completes a purchase using the choosedLvl fields
 * stored by onLvlItemClick.
 */
using UnityEngine;
using System.Globalization;

public class Levels : MonoBehaviour
{

    public GameObject LvlButton;
    public GameObject LvlList;

    public GameObject popupBuy;
    public UILabel descriptionLvl;
    public UILabel priceLvl;

    public GameObject popupEmpty;

    GameData data;
    UILabel coinsView;

    /// <summary>
    /// 1-based level number, price and button, set only when the buy popup opens and read by
    /// BuyLvl.
    /// </summary>
    int choosedLvl;
    int choosedLvlPrice;
    GameObject choosedLvlObj;

    void Start()
    {
        data = GameData.Get();
        coinsView = GameObject.Find("countCoins").GetComponent<UILabel>();

        coinsView.text = data.coins.ToString();

        createItems();

        UICenterOnChild scrollView = NGUITools.FindInParents<UICenterOnChild>(LvlList);

        if (scrollView != null && scrollView.enabled)
        {
            // Child index 1 is the second button created.
            scrollView.CenterOn(LvlList.transform.GetChild(1).transform);
        }

    }

    void createItems()
    {
        GameObject buttonLvl;
        // The fixed count of 5 must not exceed the lengths of MAP_NAMES, MAP_COST and
        // MAP_DESCRIPTIONS.
        for (int i = 0; i < 5; i++)
        {
            buttonLvl = Instantiate(LvlButton, LvlList.transform.position, Quaternion.identity) as GameObject;
            buttonLvl.transform.parent = LvlList.transform;
            buttonLvl.transform.localScale = new Vector3(1, 1, 1);

            buttonLvl.transform.Find("bg").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(this, "onLvlItemClick"));

            // The icon sprite name carries the 1-based level number, which onLvlItemClick parses
            // back.
            buttonLvl.transform.Find("icon").GetComponent<UISprite>().spriteName = "TYPE_" + (i + 1).ToString();

            buttonLvl.transform.Find("Name").GetComponent<UILabel>().text = GameSettings.MAP_NAMES[i];

            // A distance of -1 marks a locked level.
            if (data.GetDistanceForLvl(i + 1) == -1)
            {
                // Swedish formatting groups with spaces and uses a decimal comma: 25000 gives "25
                // 000,0", and the Replace turns that into "25 000 ".
                string price = GameSettings.MAP_COST[i].ToString("N1", CultureInfo.CreateSpecificCulture("sv-SE")).Replace(",0", " ");
                buttonLvl.transform.Find("LockView").Find("price").GetComponent<UILabel>().text = "Cost: " + price + " Coins";
            }
            else
            {
                buttonLvl.transform.Find("LockView").gameObject.SetActive(false);
            }

            LvlList.GetComponent<UIGrid>().Reposition();
        }
    }

    public void closePopup()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        popupEmpty.SetActive(false);

        popupBuy.SetActive(false);
        LvlList.SetActive(true);
    }

    public void BuyLvl()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        // No balance check here; this relies on onLvlItemClick opening the buy popup only when
        // coins cover the cost.
        data.coins -= choosedLvlPrice;
        data.UnlockLvl(choosedLvl);
        data.save();

        popupBuy.SetActive(false);
        LvlList.SetActive(true);

        choosedLvlObj.transform.Find("LockView").gameObject.SetActive(false);
        coinsView.text = data.coins.ToString();
        Analytics.gua.sendAppScreenHit("Boughtcar" + choosedLvl);
        data.currentLvl = choosedLvl;
        data.save();
    }

    public void onLvlItemClick()
    {
        GameObject item = UIEventTrigger.current.gameObject;

        // The click lands on the "bg" child, so its parent is the button compared against the
        // carousel's centered object.
        if (item.transform.parent.gameObject.GetInstanceID() == NGUITools.FindInParents<UICenterOnChild>(LvlList).centeredObject.GetInstanceID())
        {

            // Example: sprite "TYPE_3" yields level 3.
            int lvlType = int.Parse(item.transform.parent.transform.Find("icon").GetComponent<UISprite>().spriteName.Replace("TYPE_" , string.Empty));

            AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);

            if (data.GetDistanceForLvl(lvlType) != -1)
            {
                data.currentLvl = lvlType;
                data.save();
                GoTo.LoadMainMenu();
            }
            else
            {
                // MAP_COST is indexed from 0, so level n costs MAP_COST[n - 1].
                if (data.coins < GameSettings.MAP_COST[lvlType - 1])
                {
                    popupEmpty.SetActive(true);
                }
                else
                {
                    choosedLvl = lvlType;
                    choosedLvlPrice = GameSettings.MAP_COST[lvlType - 1];
                    choosedLvlObj = item.transform.parent.gameObject;
                    showPopup();
                }
                // The list is hidden behind whichever popup opened; closePopup and BuyLvl show it
                // again.
                LvlList.SetActive(false);
            }
        }
        else
        {
            NGUITools.FindInParents<UICenterOnChild>(LvlList).CenterOn(item.transform.parent.transform);
        }
    }

    void showPopup()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        descriptionLvl.text = GameSettings.MAP_DESCRIPTIONS[choosedLvl - 1];
        priceLvl.text = "Unlock cost: " + choosedLvlPrice.ToString() + " coins";

        popupBuy.SetActive(true);
    }

    public void GoToMainMenu()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        GoTo.LoadMainMenu();
    }

    public void GoShop()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        GoTo.preScene = "levels";
        GoTo.LoadShop();
    }
}
