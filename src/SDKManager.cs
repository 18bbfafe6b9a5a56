/*
 * Connects the Unity game to ad and platform methods on the Android side by calling methods, by
 * name, on the current Unity activity. Awake keeps one instance alive across scene loads. On
 * Android only, Start stores the activity in ao and runs the ad setup chosen by the string symbol.
 * Afterwards, AdShowRequest_Unity turns a numeric type into a show or close call, and Update
 * handles the back key with either a platform quit call or a two-press timer. The on* methods log
 * ad events, and onAdClick also grants a revive or an unlock flagged in PlayerPrefs.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Holds the activity handle captured in Start; it stays null off Android or before Start runs,
    /// so ShowToast, showAd and Login depend on Start having run on Android.
    /// </summary>
    private AndroidJavaObject ao;
    private static SDKManager instance;
    /// <summary>
    /// Chooses which ad setup branch Start runs, which back-key path Update takes and what type 7
    /// does in AdShowRequest_Unity; a value matching no branch sets up no ads.
    /// </summary>
    public string symbol = "VIVO";
    /// <summary>
    /// Slot id groups for the multi-slot setup, filled only by the matching branch of Start.
    /// </summary>
    private string[] adnum_1 = new string[4];
    private string[] adnum_2 = new string[4];
    /// <summary>
    /// Returns the component that Awake registered, once Awake has run.
    /// </summary>
    public static SDKManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SDKManager();
        }
        return instance;
    }
    /// <summary>
    /// The first SDKManager to wake becomes the instance and survives scene loads; any later copy,
    /// such as one in a reloaded scene, destroys its own GameObject at once, so only one copy keeps
    /// handling the back key and callbacks.
    /// </summary>
    private void Awake()
    {
        this.name = "SDKManager"; // 修改你的名字去需求
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }
    private void Start()  //程序开始时调用一次
    {
        // Off Android the whole setup is skipped and ao stays null.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // The same activity object is both the target of each setup call and its first
                // argument, through the helpers below.
                ao = jc.GetStatic<AndroidJavaObject>("currentActivity");

                if (symbol == "OPPO")
                {
                    adnum_1[0] = "65998";
                    adnum_1[1] = "65999";
                    adnum_1[2] = "66000";
                    adnum_1[3] = "66001";

                    adnum_2[0] = "66002";
                    adnum_2[1] = "66003";
                    adnum_2[2] = "66004";
                    adnum_2[3] = "66005";

                    // Each group passes four slot ids, which go to Java as a string array, so this
                    // uses InitializeMultipleAds rather than InitializeAds.
                    InitializeMultipleAds("UInitMultipleNativeInterstitialAd", ao, adnum_1, "675", 1001, 2);
                    InitializeMultipleAds("UInitMultipleNativeInterstitialAd", ao, adnum_2, "674", 2001, 2);
                }
                else if (symbol == "VIVO")
                {

                    InitializeAds("UInitInterstitialAd", ao, "078c714a86d34aa287a30a4228d2c2e6", "773", 1001, 2);

                    InitializeAds("UInitInterstitialAd", ao, "e5a1a9ef7674492eb8990a1494754be2", "774", 2001, 2);

                }

                else if (symbol == "瞬玩")
                {
                    // The int the helper calls gravity follows one pattern in every four-call
                    // branch: 1001 for interstitial, 2001 for full screen video, 3001 for reward
                    // and 1 for banner, each with limit 2.
                    InitializeAds("UInitInterstitialAd", ao, "7942", "7942", 1001, 2);
                    InitializeAds("UInitReward", ao, "7945", "7945", 3001, 2);
                    InitializeAds("UInitFullScreenVideo", ao, "7944", "7944", 2001, 2);
                    InitializeAds("UInitBanner", ao, "7943", "7943", 1, 2);
                }


                else if (symbol == "YYH")
                {
                    InitializeAds("UInitInterstitialAd", ao, "7946", "7946", 1001, 2);
                    InitializeAds("UInitReward", ao, "7949", "7949", 3001, 2);
                    InitializeAds("UInitFullScreenVideo", ao, "7948", "7948", 2001, 2);
                    InitializeAds("UInitBanner", ao, "7947", "7947", 1, 2);
                }

                else if (symbol == "7723")
                {
                    InitializeAds("UInitInterstitialAd", ao, "7950", "7950", 1001, 2);
                    InitializeAds("UInitReward", ao, "7953", "7953", 3001, 2);
                    InitializeAds("UInitFullScreenVideo", ao, "7952", "7952", 2001, 2);
                    InitializeAds("UInitBanner", ao, "7951", "7951", 1, 2);
                }

                else if (symbol == "7723-分")
                {
                    InitializeAds("UInitInterstitialAd", ao, "7954", "7954", 1001, 2);
                    InitializeAds("UInitReward", ao, "7957", "7957", 3001, 2);

                    InitializeAds("UInitFullScreenVideo", ao, "7956", "7956", 2001, 2);
                    InitializeAds("UInitBanner", ao, "7955", "7955", 1, 2);
                }

                else if (symbol == "锤子")
                {

                    InitializeAds("UInitInterstitialAd", ao, "7958", "7958", 1001,2);
                    InitializeAds("UInitReward", ao, "7961", "7961", 3001, 2);
                    InitializeAds("UInitFullScreenVideo", ao, "7960", "7960", 2001, 2);
                    InitializeAds("UInitBanner", ao, "7959", "7959", 1, 2);
                }
                else if (symbol == "虫虫")
                {

                    InitializeAds("UInitInterstitialAd", ao, "8285", "8285", 1001, 2);
                    InitializeAds("UInitReward", ao, "8288", "8288", 3001, 2);
                    InitializeAds("UInitFullScreenVideo", ao, "8287", "8287", 2001, 2);
                    InitializeAds("UInitBanner", ao, "8286", "8286", 1, 2);
                }
                else if (symbol == "芒果")
                {

                    InitializeAds("UInitInterstitialAd", ao, "8592", "8592", 1001, 2);
                    InitializeAds("UInitReward", ao, "8595", "8595", 3001, 2);
                    InitializeAds("UInitFullScreenVideo", ao, "8594", "8594", 2001, 2);
                    InitializeAds("UInitBanner", ao, "8593", "8593", 1, 2);
                }
                else if (symbol == "美图")
                {
                    // Besides the ad setup, this branch schedules Login by name to run two seconds
                    // after Start.
                    Invoke("Login", 2);
                    InitializeAds("UInitInterstitialAd", ao, "8777", "8777", 1001, 2);
                    InitializeAds("UInitReward", ao, "8780", "8780", 3001, 2);
                    InitializeAds("UInitFullScreenVideo", ao, "8779", "8779", 2001, 2);
                    InitializeAds("UInitBanner", ao, "8778", "8778", 1, 2);
                }
                else if (symbol == "海信")
                {

                    InitializeAds("UInitInterstitialAd", ao, "8881", "8881", 1001, 2);
                    InitializeAds("UInitReward", ao, "8884", "8884", 3001, 2);
                    InitializeAds("UInitFullScreenVideo", ao, "8883", "8883", 2001, 2);
                    InitializeAds("UInitBanner", ao, "8882", "8882", 1, 2);
                }
                else if (symbol == "卡乐")
                {

                    InitializeAds("UInitInterstitialAd", ao, "10836", "10836", 1001, 2);
                    // Reward setup here passes "jili" as both ids and a limit of -1, unlike the
                    // other branches.
                    InitializeAds("UInitReward", ao, "jili", "jili", 3001, -1);
                    InitializeAds("UInitFullScreenVideo", ao, "10837", "10837", 2001, 2);
                    InitializeAds("UInitBanner", ao, "10835", "10835", 1, 2);
                }
            }
        }
    }
   
    /// <summary>
    /// Checks the back key every frame, then advances the cooldown timer that resets the two-press
    /// state.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // These symbols hand the press straight to Quit_Unity; every other symbol uses the
            // two-press rule below.
            if(symbol == "OPPO"|| symbol == "VIVO"|| symbol == "AQIYI"|| symbol == "LENOVO" || symbol == "美图")
            {
                Quit_Unity();
                
            }
            else
            {
                // A second press while the flag is still set, that is, before the cooldown has run
                // out, quits the app.
                if (backButtonPressed)
                {
                    Debug.Log("OTHER第二次点击退出");
                    Application.Quit();
                }
                else
                {
                    Debug.Log("OTHER第一次点击退出");
                    // The first press sets the flag and restarts the timer at 0, which starts the
                    // countdown further down.
                    backButtonPressed = true;
                    backButtonTimer = 0;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
                        // The toast is posted through runOnUiThread because Android UI work has to
                        // run on the activity's UI thread, not on the Unity thread that runs
                        // Update.
                        ao.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                        {
                            toastClass.CallStatic<AndroidJavaObject>("makeText", ao, "再按一次退出", toastClass.GetStatic<int>("LENGTH_SHORT")).Call("show");
                        }));
                    }
                }
            }

        }
        // The timer counts up by frame time and then clamps at backButtonCooldown, clearing the
        // flag. For example, with a cooldown of 2 at 60 fps, about 120 frames after the first
        // press the next press counts as a first press again.
        if (backButtonTimer < backButtonCooldown)
        {
            backButtonTimer += Time.deltaTime;

            if (backButtonTimer >= backButtonCooldown)
            {
                backButtonTimer = backButtonCooldown;
                backButtonPressed = false;
            }
        }

    }

  

    /// <summary>
    /// Requests type 1, the banner, through the singleton.
    /// </summary>
    public void ShowB()
    {
        GetInstance().AdShowRequest_Unity(1, 1);
        Debug.LogError("ShowB");
    }
    /// <summary>
    /// Window in seconds for the second back press, set in the inspector.
    /// </summary>
    public float backButtonCooldown; // 连续按返回键的时间间隔
    private float backButtonTimer;
    private bool backButtonPressed;

    /// <summary>
    /// Passes the activity as the Java method's first argument as well as using it as the call
    /// target.
    /// </summary>
    private void InitializeAds(string Method, AndroidJavaObject ao, string adId, string openId, int gravity, int limit)
    {
        ao.Call(Method, ao, adId, openId, gravity, limit);
    }
    /// <summary>
    /// The same call shape as InitializeAds, except that adId is an array.
    /// </summary>
    private void InitializeMultipleAds(string Method, AndroidJavaObject ao, string[] adId, string openId, int gravity, int limit)
    {
        ao.Call(Method, ao, adId, openId, gravity, limit);
    }

    /// <summary>
    /// Sends a message to the activity's showToast method; it needs ao to be set.
    /// </summary>
    public void ShowToast(string msg = "")
    {
        ao.Call("showToast", msg);
    }

    public void showAd(int ID = 0)
    {
        string channel = ao.Call<string>("getChannel");
        if (channel == "oppo")
        {

        }
        else if (channel == "vivo")
        {

        }
        else if (channel == "4399")
        {

        }
    }
    /// <summary>
    /// Gets the activity again instead of using ao, so this works whether or not Start stored it.
    /// Types 1 and 2 take no ID, and types 3 to 7 forward ID. Any other type, or a null activity,
    /// does nothing.
    /// </summary>
    public void AdShowRequest_Unity(ushort Type, int ID = 0)
    {
        Debug.Log("调用广告了     " + Type + "   " + ID);
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (jo != null)
                {
                    if (Type == 1)//横幅
                    {
                        jo.Call("UShowBanner");
                    }
                    else if (Type == 2)//关闭横幅
                    {
                        jo.Call("UCloseBanner");
                    }
                    else if (Type == 3)//插屏
                    {
                        Debug.Log("执行插屏   " + ID);
                        jo.Call("UShowInterstitialAd", ID);
                    }
                    else if (Type == 4)//全屏视频
                    {
                        jo.Call("UShowFullScreenVideo", ID);
                    }
                    else if (Type == 5)//激励视频
                    {
                        Debug.Log("执行激励视频：" + ID);
                        jo.Call("UShowReward", ID);
                    }
                    else if (Type == 6)//原生插屏
                    {
                        Debug.Log("执行原生插屏：" + ID);
                        jo.Call("UShowNativeInterstitialAd",ID);
                    }
                    else if (Type == 7)//一对多原生插屏，只有OPPO可用
                    {
                        // Type 7 depends on symbol: one symbol gets the multi-slot native
                        // interstitial, another the plain interstitial, and any other symbol gets
                        // no call.
                        if(symbol == "OPPO")
                        {
                            Debug.Log("执行一对多原生插屏：" + ID);
                            jo.Call("UShowMultipleNativeInterstitialAd",ID);
                        }
                        else if(symbol == "VIVO")
                        {
                            Debug.Log("执行插屏   " + ID);
                            jo.Call("UShowInterstitialAd", ID);
                        }

                    }

                }
            }
        }
    }

    /// <summary>
    /// Runs two seconds after Start in the one symbol branch that invokes it, and passes the
    /// activity to the Java login method.
    /// </summary>
    public void Login()
    {
        ao.Call("ULogin", ao);

    }

    /// <summary>
    /// Does nothing off Android. Under VIVO the activity's back-press handler is asked first.
    /// </summary>
    public void Quit_Unity()
    {
   
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (jo != null)
                {
                    if (symbol == "VIVO")
                    {
                        // A true result means the Java side has handled the back press itself, so
                        // the method returns without calling UQuitGame.
                        bool isExit = jo.Call<bool>("UBackPressed", jo);
                        Debug.Log("这里是测试代码Quit_Unity中isExit的值为：" + isExit);
                        if (isExit) return;
                    }

                    jo.Call("UQuitGame", jo);
                }
            }
        }
    }
    /// <summary>
    /// These event callbacks only print the object they receive, with a shared log prefix so they
    /// can be found.
    /// </summary>
    public void onAdReady(object obj)
    {
        print("WD_LOG--onAdReady--obj:" + obj);
}
public void onAdClose(object obj)
{
    print("WD_LOG--onAdClose--obj:" + obj);
}
public void onAdShow(object obj)
{
    print("WD_LOG--onAdShow--obj:" + obj);
}
public void onAdFailed(object obj)
{
    print("WD_LOG--onAdFailed--obj:" + obj);
}
/// <summary>
/// Besides logging, uses the click to grant whichever reward is flagged in PlayerPrefs.
/// </summary>
public void onAdClick(object obj)
{
    print("WD_LOG--onAdClick--obj:" + obj);
    // When the revive flag is 1, it revives the player and then resets the flag to 0, so a later
    // click cannot revive again.
    if (PlayerPrefs.GetInt("fuhuo") == 1)
    {
        GameManager.Instance.ReviveSucceed();
        PlayerPrefs.SetInt("fuhuo", 0);
    }
    // When the unlock flag is 1, it writes 1 under the key whose name is stored at "歌名", then
    // clears the flag so the unlock is applied only once.
    if (PlayerPrefs.GetInt("解锁") == 1)
    {
        PlayerPrefs.SetInt(PlayerPrefs.GetString("歌名"), 1);
        PlayerPrefs.SetInt("解锁", 0);
    }
        
}

/// <summary>
/// Accepts the message callback and ignores its payload.
/// </summary>
public void onShowMsg(object obj)
{

}
}
