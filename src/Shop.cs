/*
 * Shows the coin count, clones one button per shop item under a grid and hides the fg sprite. Each
 * clone is named by its item index, and a click on its bg child parses that name back to start
 * that item's purchase. ShowPopup and HidePopup swap which of panel and popup is active.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Globalization;

public class Shop : MonoBehaviour {

	public GameObject coinButton;
	public GameObject coinsList;
	public GameObject popup;
	public GameObject panel;
	private GameData data;
	private UILabel coinsView;

	void Start()
	{
		data = GameData.Get ();
		coinsView = GameObject.Find("countCoins").GetComponent<UILabel>();
		coinsView.text = data.coins.ToString();
		createItems ();
		GameObject.Find ("fg").GetComponent<UISprite> ().alpha = 0;
	}

	void createItems()
	{
		ItemsShop items = ItemsShop.Get ();

		foreach(ShopItem item in items.items)
		{
			GameObject clone = Instantiate(coinButton, coinsList.transform.position , Quaternion.identity) as GameObject;
			clone.transform.parent = coinsList.transform;

			clone.transform.localScale = new Vector3(1,1,1);

			clone.transform.Find("bg").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(this,"onShopItemClick"));
			// onShopItemClick reads this name back from the clicked bg child's parent, so it must
			// stay the plain index.
			clone.name = items.items.IndexOf(item).ToString();

			// Formats with one decimal in Swedish style, then ',0' becomes a space: 1500 gives a
			// grouped '1 500,0' and ends as '1 500 ', while 2.5 stays '2,5'.
			string coinsText=item.coins.ToString("N1", CultureInfo.CreateSpecificCulture("sv-SE"));
			coinsText = coinsText.Replace(",0"," ");

			clone.transform.Find("coins").GetComponent<UILabel>().text=coinsText;
			clone.transform.Find("price").GetComponent<UILabel>().text=item.price.ToString();
			clone.transform.Find("discount").GetComponent<UILabel>().text=item.discount;

			// Runs once per clone, so the grid is laid out again after each addition.
			coinsList.GetComponent<UIGrid>().Reposition();
		}
	}

	int callBack(){
		Debug.Log("callBack");
		return 0;
	}

	public void BuyItem()
	{

	}

	public void onShopItemClick() 
	{
		GameObject itemObj = UIEventTrigger.current.gameObject;
		int index = int.Parse(itemObj.transform.parent.name);
		ItemsShop items = ItemsShop.Get ();
		// The float coins value is truncated to int, so 2.5 would become 2.
		data.coinsbought=(int)items.items [index].coins;
		Unibiller.initiatePurchase (items.items [index].iapid);

		AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_CASHREG);
	}

	public void ShowPopup()
	{
		AppSoundManager.Get ().PlaySfx (Sfx.Type.sfx_click);
		panel.SetActive (false);
		popup.SetActive (true);
	}

	public void HidePopup()
	{
		AppSoundManager.Get ().PlaySfx (Sfx.Type.sfx_click);
		popup.SetActive (false);
		panel.SetActive (true);
	}

	public void GoBack()
	{
		AppSoundManager.Get ().PlaySfx (Sfx.Type.sfx_click);
		GoTo.GoBack ();
	}
}

public class ShopItem
{
	public enum Type{ MONEY, LIKE, VIDEO };
	public float coins;
	public float price;
	public Type typeOfItem;
	public string discount;
	public string iapid;

	public ShopItem(float c, Type type, float p, string d, string i)
	{
		coins = c;
		typeOfItem = type;
		price = p;
		discount = d;
		iapid = i;
	}
}
