/*
 * Runs the car selection screen: it fills an NGUI grid with ten car buttons, marks which cars are
 * owned, and reacts to taps. Tapping a button that is not centered only scrolls to it. Tapping the
 * centered one either selects an owned car and returns to the main menu, or hides the list and
 * opens a buy popup or a not-enough-coins popup. The chosen type, price and button are kept in
 * fields between onLvlItemClick and BuyCar. Coins and ownership come from the shared GameData
 * instance.
 */
using System;
using System.Globalization;
using UnityEngine;
using Random = UnityEngine.Random;

public class Cars : MonoBehaviour
{
    public GameObject CarButton;
    public GameObject CarList;
    public GameObject popupBuy;
    public GameObject popupEmpty;
    public UILabel descriptionView;
    public UILabel priceView;
    private UILabel coinsView;
    private GameData data;
    private CarConfig.Type choosedCar;
    private int choosedCarPrice;
    private GameObject choosedCarObj;

    // Use this for initialization
    private void Start()
    {
        data = GameData.Get();
        createItems();
        UICenterOnChild scrollView = NGUITools.FindInParents<UICenterOnChild>(CarList);
        coinsView = GameObject.Find("countCoins").GetComponent<UILabel>();
        coinsView.text = data.coins.ToString();

        if (scrollView != null && scrollView.enabled)
        {
            // Centers the second button, so CarList needs at least two children by this point.
            scrollView.CenterOn(CarList.transform.GetChild(1).transform);
        }
    }

    private void createItems()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject btn = Instantiate(CarButton, CarList.transform.position, Quaternion.identity) as GameObject;
            btn.transform.parent = CarList.transform;
            btn.transform.localScale = new Vector3(1, 1, 1);

            btn.transform.Find("bg").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(this, "onLvlItemClick"));

            // Button i shows sprite TYPE_(i+1) but checks ownership with (CarConfig.Type)i, so
            // this relies on TYPE_n having the value n-1. onLvlItemClick later parses the sprite
            // name back into the type.
            btn.transform.Find("icon").GetComponent<UISprite>().spriteName = "TYPE_" + (i + 1);
            btn.transform.Find("Name").GetComponent<UILabel>().text = GameSettings.CAR_NAMES[i];

            if (data.GetCarByType((CarConfig.Type)i) != null)
            {
                btn.transform.Find("LockView").gameObject.SetActive(false);
            }
            else
            {
                // Unowned cars show their prefab price; for i = 9 the path is car_010. The sv-SE
                // N1 format turns 15000 into "15 000,0", and the ",0" then becomes a space.
                GameObject car = (GameObject)Resources.Load("car_0" + (i + 1), typeof(GameObject));
                var price = car.GetComponent<Car>().price.ToString("N1", CultureInfo.CreateSpecificCulture("sv-SE")).Replace(",0", " ");
                btn.transform.Find("LockView").Find("price").GetComponent<UILabel>().text = "Cost: " + price + " Coins";
            }

            CarList.GetComponent<UIGrid>().Reposition();
        }
    }

    public void onLvlItemClick()
    {
        GameObject btnView = UIEventTrigger.current.gameObject;


        // Compares the tapped button, which is the parent of its bg, with the object the scroll
        // view currently centers.
        if (btnView.transform.parent.gameObject.GetInstanceID() == NGUITools.FindInParents<UICenterOnChild>(CarList).centeredObject.GetInstanceID())
        {
            AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
            string carsType = btnView.transform.parent.transform.Find("icon").GetComponent<UISprite>().spriteName;

            CarConfig.Type typeofCar = (CarConfig.Type)Enum.Parse(typeof(CarConfig.Type), carsType);

            if (data.GetCarByType(typeofCar) != null)
            {
                GameData.Get().currentCar = typeofCar;
                GameData.Get().save();

				GoTo.LoadMainMenu();



            }
            else
            {
                // Strips the prefix from the sprite name to find the prefab, so TYPE_3 loads
                // car_03.
                GameObject car = (GameObject)Resources.Load("car_0" + carsType.Replace("TYPE_", string.Empty), typeof(GameObject));
                int carPrice = car.GetComponent<Car>().price;

                if (carPrice > data.coins)
                {
                    popupEmpty.SetActive(true);
                }
                else
                {
                    choosedCar = typeofCar;
                    choosedCarPrice = carPrice;
                    // Kept for BuyCar, which hides this button's lock after the purchase.
                    choosedCarObj = btnView.transform.parent.gameObject;
                    showPopup();
                }

                // The list is hidden in both popup cases; closePopup and BuyCar show it again.
                CarList.SetActive(false);
            }
        }
        else
        {
            NGUITools.FindInParents<UICenterOnChild>(CarList).CenterOn(btnView.transform.parent.transform);
        }
    }

    private void showPopup()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);

        // The number after TYPE_ minus one indexes the descriptions, so TYPE_3 reads entry 2.
        descriptionView.text = GameSettings.CAR_DESCRIPTIONS[int.Parse(choosedCar.ToString().Replace("TYPE_", string.Empty)) - 1];
        priceView.text = "Unlock cost: " + choosedCarPrice + " coins";
        popupBuy.SetActive(true);
    }

    public void closePopup()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        popupEmpty.SetActive(false);
        popupBuy.SetActive(false);
        CarList.SetActive(true);
    }

    public void BuyCar()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        // Coins were compared with the price before the popup opened, so no check is made here.
        data.coins -= choosedCarPrice;
        data.UnlockCar((int)choosedCar);
        data.save();
        popupBuy.SetActive(false);
        CarList.SetActive(true);
        choosedCarObj.transform.Find("LockView").gameObject.SetActive(false);
        coinsView.text = data.coins.ToString();
		Analytics.gua.sendAppScreenHit("Boughtcar"+ choosedCar); 

        // The second save stores the bought car as the current one.
        data.currentCar = choosedCar;
        data.save();
    }


    public void goToSHop()
    {
        Debug.Log("go shop");
    }

    public void GoMainMenu()
    {
		AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);		
		GoTo.LoadMainMenu();
    }

    public void GoShop()
    {
		AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        GoTo.preScene = "cars";
		GoTo.LoadShop();
    }
}
