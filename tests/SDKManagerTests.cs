using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SDKManagerTests
{
    // The scene as the host builds it: a GameManager and an SDKManager with the inspector's values,
    // then one frame, which runs Start.
    static SDKManager Scene(string symbol, RuntimePlatform platform = RuntimePlatform.Android)
    {
        Engine.Reset();
        Application.platform = platform;
        new GameObject("GameManager").AddComponent<GameManager>();
        var sdk = new GameObject("SDK").AddComponent<SDKManager>();
        sdk.symbol = symbol;
        sdk.backButtonCooldown = 2;
        // Time advances before Start runs, so Start runs at time 0.25; the timing tests count
        // their frames from there.
        Engine.Step(0.25f);
        return sdk;
    }

    static List<string> ActivityCalls => Engine.Record.FindAll(l => l.StartsWith("java: currentActivity."));

    [Fact]
    public void A_second_instance_is_destroyed_in_its_Awake_and_never_starts()
    {
        var sdk = Scene("VIVO");
        var second = new GameObject("Other").AddComponent<SDKManager>();
        Engine.Step(0.25f);

        Assert.False(second);
        // The two calls are VIVO's two slot registrations from the first instance's Start. A third
        // call would mean the second instance had started too.
        Assert.Equal(2, ActivityCalls.Count);
        // The surviving instance was created on an object named SDK, so Find only succeeds if that
        // object now carries the name SDKManager.
        Assert.Same(sdk.gameObject, GameObject.Find("SDKManager"));
    }

    [Theory]
    [InlineData("VIVO", "UInitInterstitialAd(currentActivity, 078c714a86d34aa287a30a4228d2c2e6, 773, 1001, 2)",
                        "UInitInterstitialAd(currentActivity, e5a1a9ef7674492eb8990a1494754be2, 774, 2001, 2)")]
    [InlineData("OPPO", "UInitMultipleNativeInterstitialAd(currentActivity, [65998, 65999, 66000, 66001], 675, 1001, 2)",
                        "UInitMultipleNativeInterstitialAd(currentActivity, [66002, 66003, 66004, 66005], 674, 2001, 2)")]
    [InlineData("卡乐", "UInitInterstitialAd(currentActivity, 10836, 10836, 1001, 2)",
                        "UInitReward(currentActivity, jili, jili, 3001, -1)",
                        "UInitFullScreenVideo(currentActivity, 10837, 10837, 2001, 2)",
                        "UInitBanner(currentActivity, 10835, 10835, 1, 2)")]
    [InlineData("XYZ")]
    public void Start_registers_the_channels_ad_slots(string symbol, params string[] slots)
    {
        Scene(symbol);

        // An unknown channel passes no slots, so the expected list is empty.
        Assert.Equal(System.Array.ConvertAll(slots, s => "java: currentActivity." + s), ActivityCalls);
    }

    [Fact]
    public void Meitu_logs_in_after_two_seconds()
    {
        Scene("美图");
        // Seven more frames bring the clock to 2.0, short of the 2.25 at which a two-second delay
        // from Start comes due. The eighth frame reaches 2.25.
        for (int frame = 0; frame < 7; frame++) Engine.Step(0.25f);
        Assert.DoesNotContain("java: currentActivity.ULogin(currentActivity)", Engine.Record);

        Engine.Step(0.25f);
        Assert.Contains("java: currentActivity.ULogin(currentActivity)", Engine.Record);
    }

    [Fact]
    public void Off_Android_no_Java_call_is_made()
    {
        var sdk = Scene("OPPO", RuntimePlatform.WindowsEditor);
        sdk.AdShowRequest_Unity(3, 5);
        Engine.Step(0.25f, KeyCode.Escape);

        // Covers both the ad request and the back key.
        Assert.DoesNotContain(Engine.Record, l => l.StartsWith("java:"));
    }

    [Theory]
    [InlineData("VIVO", 1, "UShowBanner()")]
    [InlineData("VIVO", 2, "UCloseBanner()")]
    [InlineData("VIVO", 3, "UShowInterstitialAd(5)")]
    [InlineData("VIVO", 4, "UShowFullScreenVideo(5)")]
    [InlineData("VIVO", 5, "UShowReward(5)")]
    [InlineData("VIVO", 6, "UShowNativeInterstitialAd(5)")]
    [InlineData("OPPO", 7, "UShowMultipleNativeInterstitialAd(5)")]
    [InlineData("VIVO", 7, "UShowInterstitialAd(5)")]
    [InlineData("卡乐", 7, null)]
    [InlineData("VIVO", 8, null)]
    public void An_ad_request_reaches_its_Java_method(string symbol, ushort type, string call)
    {
        var sdk = Scene(symbol);
        // Clearing drops Start's slot registrations, so only the request's own call is compared.
        Engine.Record.Clear();
        sdk.AdShowRequest_Unity(type, 5);

        // A null call expects no activity call at all, as for type 8 or channel 卡乐 with type 7.
        Assert.Equal(call == null ? new string[0] : new[] { "java: currentActivity." + call }, ActivityCalls);
    }

    [Fact]
    public void ShowB_shows_the_banner_and_nothing_is_called_without_an_activity()
    {
        var sdk = Scene("VIVO");
        Engine.Record.Clear();
        sdk.ShowB();
        Assert.Equal(new[] { "java: currentActivity.UShowBanner()" }, ActivityCalls);

        // With the field answered by null, GetStatic returns null instead of a new activity
        // object.
        Engine.Answers["currentActivity"] = null;
        sdk.AdShowRequest_Unity(3, 5);
        Assert.Single(ActivityCalls);
    }

    [Fact]
    public void ShowToast_hands_its_message_to_the_activity()
    {
        Scene("VIVO").ShowToast("hello");

        Assert.Contains("java: currentActivity.showToast(hello)", Engine.Record);
    }

    [Fact]
    public void Back_key_toasts_first_and_quits_on_a_second_press_within_the_cooldown()
    {
        Scene("XYZ");
        Engine.Step(0.25f, KeyCode.Escape);
        // The first press is at 0.5 and these frames end at 2.5. The next press comes at 2.75,
        // 2.25 seconds later, which is past the 2-second cooldown, so it toasts again.
        for (int frame = 0; frame < 8; frame++) Engine.Step(0.25f);
        Engine.Step(0.25f, KeyCode.Escape);

        Assert.Equal(2, Engine.Record.FindAll(l => l == "java: android.widget.Toast.makeText(currentActivity, 再按一次退出, 0)").Count);
        Assert.Equal(2, Engine.Record.FindAll(l => l.StartsWith("java: currentActivity.runOnUiThread(")).Count);
        Assert.DoesNotContain("Application.Quit()", Engine.Record);

        // This press comes at 3.0, only 0.25 after the last, which is within the cooldown.
        Engine.Step(0.25f, KeyCode.Escape);
        Assert.Contains("Application.Quit()", Engine.Record);
    }

    [Theory]
    [InlineData("OPPO", false, true)]
    [InlineData("VIVO", true, false)]
    public void Back_key_on_a_native_channel_goes_through_UQuitGame(string symbol, bool backPressed, bool quits)
    {
        Scene(symbol);
        // The answer is returned to the game's UBackPressed call. With false, OPPO is expected to
        // fall through to UQuitGame.
        Engine.Answers["UBackPressed"] = backPressed;
        Engine.Step(0.25f, KeyCode.Escape);

        Assert.Equal(quits, Engine.Record.Contains("java: currentActivity.UQuitGame(currentActivity)"));
        Assert.DoesNotContain(Engine.Record, l => l.Contains("Toast"));
    }

    [Fact]
    public void An_ad_click_pays_a_pending_revive_and_unlock_once()
    {
        Scene("VIVO");
        PlayerPrefs.SetInt("fuhuo", 1);
        PlayerPrefs.SetInt("解锁", 1);
        PlayerPrefs.SetString("歌名", "Song");
        Time.timeScale = 0;
        GameObject.Find("SDKManager").SendMessage("onAdClick", "reward");

        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("Song"));

        // The timeScale and the song's flag are reset. A second click must leave both at 0, which
        // shows the pending revive and unlock were used up by the first click.
        Time.timeScale = 0;
        PlayerPrefs.SetInt("Song", 0);
        GameObject.Find("SDKManager").SendMessage("onAdClick", "reward");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("Song"));
    }
}
