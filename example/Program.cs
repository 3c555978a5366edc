// Does the engine's part for one start of the game, and no more: registers the build list,
// creates the splash scene's objects, steps frames until the main menu has loaded, and prints
// what happened. The preferences file (PLAYERPREFS_PATH, or example.prefs here) lasts between runs.
using System;
using UnityEngine;

Engine.Reset(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "example.prefs");
Engine.Scenes("splash", "mainmenu", "level1", "level2", "level3", "game completed");
Engine.Scene("splash", () =>
{
	var splash = new GameObject("splash");
	splash.AddComponent<GUITexture>();
	splash.AddComponent<Animation>().AddClip(new AnimationClip("splash", 2f), "splash");
	splash.AddComponent<splash_screen>();
	new GameObject("analytics").AddComponent<GoogleAnalytics>();
	new GameObject("graphics level").AddComponent<graphics_level>();
});

Engine.Load("splash");
Console.WriteLine("Scene loaded: " + Application.loadedLevelName);
while (Application.loadedLevelName != "mainmenu") Engine.Step();
Console.WriteLine("Scene loaded: " + Application.loadedLevelName + " at " + Time.time.ToString("0.00") + " s");
Console.WriteLine("launch count:  " + PlayerPrefs.GetInt("game_launch_count"));
Console.WriteLine("authenticated: " + PlayerPrefs.GetInt("authenticated"));
Console.WriteLine("quality level: " + QualitySettings.GetQualityLevel()
	+ (GameObject.Find("graphics level") ? " (graphics level kept across the load)" : ""));
Engine.Exit();
