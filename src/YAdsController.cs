/*
 * Bridges the game to Android ad, toast, exit and payment calls made through JNI, on the current
 * Unity activity or a new com.yy.yy.UnityActivity object. On Start it works out a channel ID from
 * the package name, asks the Java side through GetOpen for show rates, delays and a custom text,
 * and then requests a top banner. The rates live in static fields, so every static Show method
 * uses whatever GetOpen last stored, and Rate rolls against them on each call. AndroidSdkResult
 * takes result strings back and forwards only reward completion to AdsManager.
 */
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class YAdsController : MonoBehaviour
{
	/// <summary>
	/// Show chances in percent for interstitials, reward videos and banners, read by Rate. At 100
	/// they always pass until GetOpen stores other values.
	/// </summary>
	private static int insertRate = 100;
	private static int videoRate = 100;
	private static int bannerRate = 100;
	/// <summary>
	/// Null until GetOpen runs, then holds the parsed delay list, or six 300s when no config comes
	/// back.
	/// </summary>
	private static int[] insertDelay;
	/// <summary>
	/// Taken from the third delay value in GetOpen's reply, not from the rates.
	/// </summary>
	private static int bannerDist = 120;
	private static string customText = "";
	string GameID;
	string ChannelID;
	// Start is called before the first frame update
	void Start ()
	{
		Debug.Log ("yyy YAdsController  " + gameObject.name);
		// Persistence depends on any object named AndroidCallUnity being in the scene, not on this
		// object's own name.
		if(GameObject.Find( "AndroidCallUnity"))
			DontDestroyOnLoad(transform.gameObject);
		Debug.Log(GetPackageName ());
		// The checks run in order and each one overwrites the last, so a package name containing
		// both .vivo and .mi ends with the .mi value. With no match, ChannelID stays null when
		// GetOpen sends it.
		if (GetPackageName ().Contains (".vivo")) {
			ChannelID = "1001";
		}
		if (GetPackageName ().Contains (".nearme.gamecenter")) {
			ChannelID = "1003";
		}
		if (GetPackageName ().Contains (".lenovo")) {
			ChannelID = "1004";
		}
		if (GetPackageName ().Contains (".mi")) {
			ChannelID = "1002";
		}
		// GameID and ChannelID must be set before GetOpen, which passes both to Java. GetOpen must
		// run before ShowBanner so that bannerRate already holds the fetched value.
		GameID = "10049";
		GetOpen ();
		//Banner(顶部显示)
		ShowBanner();
	}
	#region 

	public static void ShowToast (string message)
	{
		// Creates a new Java object of this class on every call instead of using the running
		// activity.
		AndroidJavaObject currentActivity = new AndroidJavaObject ("com.yy.yy.UnityActivity");
		currentActivity.Call ("ShowToast", message);
		Debug.Log ("YAdsController ShowToast " + message);
	}

	public static void Exit ()
	{
		Debug.Log("YAdsController Exit ");
		AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("logout");
	}

	public static void ShowInsert (int type,string desc)
	{
		if (!Rate (insertRate)){
			Debug.Log("insert not show");
			return;
		}
		Debug.Log("YAdsController ShowInsert"+type);
		AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showInteractionAD", type,desc);
	}
	/// <summary>
	/// Uses the same rate gate as the overload above, and also hands the delay to the Java method
	/// as a third argument.
	/// </summary>
	public static void ShowInsert (int type,string desc,long delay)
	{
		if (!Rate (insertRate)){
			Debug.Log("insert not show");
			return;
		}
		Debug.Log("YAdsController ShowInsert"+type);
		AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showInteractionAD", type,desc,delay);
	}

	public static void ShowVideo (int type,string desc)
	{
		if (!Rate (videoRate))
		{
			Debug.Log("video not show");
			return;
		}
		Debug.Log("YAdsController ShowVideo"+type);
		AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showRewardVideo", type,desc);
	}

	public static void ShowBanner ()
	{
		if (!Rate (bannerRate)){
			Debug.Log("banner not show");
			return;
		}
		Debug.Log("YAdsController ShowBanner");
		AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("showBannerAD", "TOP");
	}

	public static void CloseBanner ()
	{
		Debug.Log ("YAdsController CloseBanner");
		AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("closeBannerAD");
	}
	public static void DoPay(int id,int amount,string desc,string productName)
	{
		Debug.Log("YAdsController DoPay "+id+" "+amount+" "+productName+" "+desc);
		AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("doPay", id,amount,desc,productName);
	}

	#endregion

	/// <summary>
	/// getOpen
	/// </summary>
	private void GetOpen ()
	{
		AndroidJavaObject obj = new AndroidJavaObject ("com.yy.yy.UnityActivity");
		string msg = obj.Call<String> ("GetOpen", GameID, ChannelID);
		Debug.Log (msg);
        // A null or -1 reply from Java resets every setting to its default.
        if (msg == null || msg == "-1")
        {
			insertRate = 100;
			videoRate = 100;
			bannerRate = 100;
			insertDelay = new int[]{300,300,300,300,300,300};
			customText = "";
			return ;
		}
		// The reply is expected as rates;delays;...;text. For 50,80,100;300,200,120;x;hi it gives
		// rates 50, 80 and 100, insertDelay {300,200,120}, bannerDist 120 and customText hi. A
		// non-number throws FormatException from int.Parse, and fewer than three rates or delays
		// throws IndexOutOfRangeException; any fields set before the throw keep their new values.
		string[] strs = msg.Split (';');
		if (strs.Length >= 4) {
			string[] rates = strs[0].Split(',');
			insertRate = int.Parse(rates[0]);
			videoRate = int.Parse(rates[1]);
			bannerRate = int.Parse(rates[2]);

			string[] delays = strs[1].Split(',');
			List<int> delayNum = new List<int>();
			for(int i=0;i<delays.Length;i++){
				delayNum.Add(int.Parse(delays[i]));
			}
			insertDelay = delayNum.ToArray();

			bannerDist = int.Parse(delays[2]);

			customText = strs[3];
		} else {
			insertRate = 100;
			videoRate = 100;
			bannerRate = 100;
			insertDelay = new int[]{300,300,300,300,300,300};
			customText = "";
		}
	}

	public static string GetPackageName ()
	{
		// The using blocks release each JNI reference once the name is read. Start calls this five
		// times, and each call does a fresh lookup.
		using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
		using (var activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity"))
		using (var context = activity.Call<AndroidJavaObject> ("getApplicationContext")) {
			return context.Call<string> ("getPackageName");
		}
	}


	/// <summary>
	/// Range(0, 100) yields 0 to 99. So rate 30 passes 30 times in 100, rate 100 or more always
	/// passes, and 0 or below never does.
	/// </summary>
	public static bool Rate (int rate)
	{
		return rate > UnityEngine.Random.Range (0, 100);
	}

	public void AndroidSdkResult (string msg)
	{
		// The groups are separate ifs matched with case-sensitive Contains, so one message can
		// enter several groups. Only the reward branch acts.
		if (msg.Contains ("INTERSTITIAL")) {
			if (msg.Contains ("success"))  //OnInsertLoaded
			{
			} else if (msg.Contains ("failed")) //OnInsertReceiveFailed
			{
			} else if (msg.Contains ("clicked")) //OnInsertScreenClicked           
			{
			}
		}

    	if (msg.Contains ("REWARD_VIDEO")) {
			// REWARD_VIDEO has no lowercase reward in it, so the message needs that word as well.
			// It is tested before failed, so a message with both counts as completed. Nothing
			// happens while AdsManager.Instance is null.
			if (msg.Contains ("reward"))  //OnVideoCompleted
			{
				if (AdsManager.Instance != null)
					AdsManager.Instance.OnRewardedVideoCompleted();
			} else if (msg.Contains ("failed"))  //OnVideoErrored
			{
			}else if (msg.Contains ("clicked")) //REWARD_VIDEO_CLICKED 视频被点击
			{

			}
		}

		if (msg.Contains ("BANNER")) {
			 if (msg.Contains ("closed"))  //OnBannerClosed
			{
			} 
		}

		//Iap
		if (msg.Contains ("PAY")) {
			if (msg.Contains ("success"))  //IAP_SUCCESS
			{
			} else if (msg.Contains ("failed"))  //IAP_FAILED 
			{
			}
			else if (msg.Contains ("cancle")) //OnALIPAY_CANCEL
			{

			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
		// On Android the back button arrives as Escape, so each press calls Exit.
		if(Input.GetKeyDown(KeyCode.Escape))
        {
            Exit();
        }
	}
}
