/*
 * On start, calls a static method on an Android Java plugin class to reset its banner, passing 800
 * on screens at least 800 pixels wide and 320 otherwise; Escape quits.
 */
using UnityEngine;

public class ADBanner : MonoBehaviour {

    void Update() {
        if (Input.GetKey(KeyCode.Escape))
            { Application.Quit(); } //端末のBackボタン対策
    }

    public static void resetBanner() {
        var admob = new AndroidJavaClass("jp.radiumsoftware.unityplugin.admob.AdBannerController");
		if(Screen.width >= 800){
		admob.CallStatic("resetkBanner", "YOUR_ADMOB_PUBLISHER_ID", 800);
		}else{
		admob.CallStatic("resetkBanner", "YOUR_ADMOB_PUBLISHER_ID", 320);
		}
    }
    void Start() {
        resetBanner();
    }
}
