// Plays the host's part for one channel on the stand-in in stubs/. Unity's scene and
// frames, the game's calls, the Android activity's answers and callbacks, and the player's back key.
// Usage: dotnet run --project example -- <symbol>
using System;
using UnityEngine;

Engine.Reset();
Application.platform = RuntimePlatform.Android;

Console.WriteLine("== scene: 3 seconds of frames, then a second SDKManager");
new GameObject("GameManager").AddComponent<GameManager>();
var sdk = new GameObject("SDK").AddComponent<SDKManager>();
if (args.Length > 0) sdk.symbol = args[0];
sdk.backButtonCooldown = 2;
for (int frame = 0; frame < 12; frame++) Engine.Step(0.25f);
var second = new GameObject("SDKManager").AddComponent<SDKManager>();
Engine.Step(0.25f);
Console.WriteLine($"second SDKManager alive: {(bool)second}");

Console.WriteLine("== the game's calls");
sdk.ShowB();
for (ushort type = 1; type <= 8; type++) sdk.AdShowRequest_Unity(type, 3000 + type);
sdk.ShowToast("歌曲已解锁");
Engine.Answers["getChannel"] = sdk.symbol.ToLowerInvariant();
sdk.showAd(1);

Console.WriteLine("== a rewarded ad while a revive and a song unlock are pending");
PlayerPrefs.SetInt("fuhuo", 1);
PlayerPrefs.SetInt("解锁", 1);
PlayerPrefs.SetString("歌名", "Song");
Time.timeScale = 0;
var manager = GameObject.Find("SDKManager");
foreach (var callback in new[] { "onAdShow", "onAdClick", "onAdClose" }) manager.SendMessage(callback, "reward");
Console.WriteLine($"Song unlocked: {PlayerPrefs.GetInt("Song")}, fuhuo: {PlayerPrefs.GetInt("fuhuo")}, timeScale: {Time.timeScale}");

Console.WriteLine("== back key: press, wait past the cooldown, press, press again");
Engine.Answers["UBackPressed"] = false;
Engine.Step(0.25f, KeyCode.Escape);
for (int frame = 0; frame < 12; frame++) Engine.Step(0.25f);
Engine.Step(0.25f, KeyCode.Escape);
Engine.Step(0.25f, KeyCode.Escape);
