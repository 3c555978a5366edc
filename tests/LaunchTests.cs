/*
 * Each test drives the game's launch path through a splash scene assembled from game components,
 * and checks what that path leaves behind: the launch counter, the sign-in flag and platform,
 * graphics quality and the loaded main menu. Every test resets with Start, seeds preferences, then
 * calls Launch.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Kit;
using static UnityEngine.Engine;

public class LaunchTests
{
	static void Launch()
	{
		Scene("splash", () =>
		{
			var splash = Obj("splash");
			splash.AddComponent<GUITexture>();
			Anim(splash, "splash");
			splash.AddComponent<splash_screen>();
			Obj("analytics").AddComponent<GoogleAnalytics>();
			Obj("graphics level").AddComponent<graphics_level>();
		});
		Load("splash");
		// The 100-step cap stops a stalled splash from hanging the run. The level-name asserts
		// then report the failure.
		for (int i = 0; i < 100 && Application.loadedLevelName != "mainmenu"; i++) Step();
	}

	[Fact]
	public void Launch_counts_signs_in_and_loads_the_main_menu_keeping_graphics()
	{
		Start();
		PlayerPrefs.SetInt("graphics_level", 0);
		Launch();
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("game_launch_count"));
		Assert.Equal(1, PlayerPrefs.GetInt("authenticated"));
		Assert.IsType<PlayGamesPlatform>(Social.Active);
		Assert.Equal(0, GameObject.Find("graphics level").GetComponent<graphics_level>().g_level);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Null(GameObject.Find("splash"));
	}

	[Theory]
	[InlineData(0, 0, true)]
	[InlineData(1, 0, false)]
	[InlineData(10, 0, true)]
	[InlineData(1, 1, true)]
	public void Sign_in_is_asked_on_launches_1_11_21_or_silently_when_signed_in(int launchesBefore, int signedIn, bool asked)
	{
		// Traced cases: a count of 0 becomes 1 and a count of 10 becomes 11, and both ask for
		// sign-in. A count of 1 becomes 2, which asks only when the saved flag already reads 1.
		Start();
		PlayerPrefs.SetInt("game_launch_count", launchesBefore);
		PlayerPrefs.SetInt("authenticated", signedIn);
		Launch();
		Assert.Equal(launchesBefore + 1, PlayerPrefs.GetInt("game_launch_count"));
		Assert.Equal(asked, Social.localUser.authenticated);
	}

	[Fact]
	public void In_the_editor_sign_in_fails_and_the_flag_saves_0()
	{
		Start();
		Application.isEditor = true;
		Launch();
		Assert.Equal(0, PlayerPrefs.GetInt("authenticated", -1));
		Assert.False(Social.localUser.authenticated);
	}
}
