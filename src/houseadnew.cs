/*
 * Requests a house ad when the object starts and shows it. The coroutine splits the server reply
 * on "-vg-", keeps part 1 as the click link, and loads the image from part 2 into a texture drawn
 * by an added UITexture. Taps on the tk2d button are ignored until loadedinfo is set; after that,
 * a second request returns the URL that gets opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


[AddComponentMenu("NGUI/Interaction/Button")]
public class houseadnew : MonoBehaviour
{
    public tk2dButton button;
	public int timer;
    public bool destroyads;

    Texture2D bannerimg;
    string bannerurl;
    bool loadedinfo;

    string bannerid = "YOUR_BANNER_ID";
    float ratioscale;
    float newObjectWidth, newObjectHeight;
	public int bwidth=200,bheight=166;
	public float bxp = 0.75f,byp=0.4f;
    public  List<EventDelegate> onClick = new List<EventDelegate>();
    void Start()
    {
        button.ButtonPressedEvent += OnClick;
        StartCoroutine(loadbanner());
    }
    public static UIButton current;
	
	public Material  tempmat;
    void OnClick(tk2dButton evt)
    {
        print("click");

        if (loadedinfo) StartCoroutine(makeclick());
    }
    IEnumerator loadbanner()
    {

        print(" loadhttp://mads.adserver.example/md.request.php?s=" + bannerid + "&o=YOUR_DEVICE_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
        WWW www = new WWW("http://mads.adserver.example/md.request.php?s=" + bannerid + "&o=YOUR_DEVICE_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
        yield return www;
        // The reply needs at least three parts. With fewer, the index at 49 or 51 throws, which
        // ends the coroutine before loadedinfo is set, so clicks stay ignored.
        string[] arr = www.text.Split(new string[] { "-vg-" }, StringSplitOptions.None);

     
        bannerurl = arr[1];

        www = new WWW(arr[2]);
        bannerimg = new Texture2D(300, 250, TextureFormat.RGB24, false);

        yield return www;

        // This replaces the 300x250 placeholder, resizing it to the downloaded image.
        www.LoadImageIntoTexture(bannerimg);

        print("start " + Screen.width);

        newObjectWidth = bwidth;
        newObjectHeight = bheight;




        loadedinfo = true;




        print("loadbanner");
    


		this.gameObject.AddComponent(typeof(UITexture));
		// Assigning to the shared tempmat shows the banner on every renderer that uses that
		// material.
		tempmat.mainTexture = bannerimg;
		gameObject.GetComponent<UITexture>().material = tempmat;
		gameObject.GetComponent<UITexture>().shader = null ;
		this.gameObject.GetComponent<UITexture> ().depth = 120;
    }
    IEnumerator makeclick()
    {
        // Appending "&givelink=1" assumes bannerurl already has a query string. The reply body is
        // the link that is opened.
        WWW www = new WWW(bannerurl + "&givelink=1");
        yield return www;

        Application.OpenURL(www.text);
    }
    void OnDestroy()
    {
        print("bye ads");
    }

}
