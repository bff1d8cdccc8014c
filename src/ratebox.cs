/*
 * Shows a rating prompt only while the "rateasking" pref is 1; every button clears that flag and
 * closes it, "No thanks" and "Yes" also set "rateaskingnever", and "Yes" opens the store page.
 */
using UnityEngine;

public class ratebox : MonoBehaviour
{
 public tk2dButton nothanks;
 public tk2dButton later;
 public tk2dButton yes;
 
 void Start() {
   later.ButtonPressedEvent += CloseNow;   
   nothanks.ButtonPressedEvent += never;   
   yes.ButtonPressedEvent += yesnow;    
   
   // An unset key reads as 0, so the prompt removes itself unless something set the flag to 1.
   if (PlayerPrefs.GetInt("rateasking") != 1) Destroy(gameObject);

   
 }

 void CloseNow(tk2dButton evt) {   
   PlayerPrefs.SetInt("rateasking",0);
   Destroy(gameObject);
 }
 
 void never(tk2dButton evt) {
   PlayerPrefs.SetInt("rateasking",0);
   PlayerPrefs.SetInt("rateaskingnever",1);
   Destroy(gameObject);
 }
 
 void yesnow(tk2dButton evt) {
   PlayerPrefs.SetInt("rateasking",0);
   PlayerPrefs.SetInt("rateaskingnever",1);
   Application.OpenURL("market://details?id=com.vg.mountainclimb");   
   Destroy(gameObject);
 }
 
	void Update () {
	}
}
