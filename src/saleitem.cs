/*
 * Special-offer popup shown only while the "specialoffer" pref is 1; closing or buying clears that
 * flag so it does not reappear, and buying sets a coin amount in GameData before starting the
 * store purchase.
 */
using UnityEngine;

public class saleitem : MonoBehaviour
{
 public int coins;
 public int diamonds;
 public tk2dButton closebutton;
 public tk2dButton button;
 public string IapId;
 
 void Start() {
   closebutton.ButtonPressedEvent += CloseNow;   
   button.ButtonPressedEvent += BuyNow;   

   if (PlayerPrefs.GetInt("specialoffer") != 1) Destroy(gameObject);
 }

 void CloseNow(tk2dButton evt) {
   PlayerPrefs.SetInt("specialoffer",0);
   Destroy(gameObject);
 }
 
 void BuyNow(tk2dButton evt) {
   GameData.Get().coinsbought = 200000;
   Unibiller.initiatePurchase("mh.specialoffer");
   PlayerPrefs.SetInt("specialoffer",0);
   Destroy(gameObject);
 }

	void Update () {
	}
}
