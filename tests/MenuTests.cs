/*
 * Builds menu scenes by hand and checks how the game's menu scripts respond to taps, keys and
 * saved preferences. Covered are the main menu intro, play, exit and settings, the Play Games
 * buttons, each settings choice, saved audio choices, level select and unlocking, the in-level
 * pause menu and the game completed screen. The helper builders return handle classes (Menu,
 * Levels, Pause, the button arrays) so that tests can tap and inspect the exact objects wired into
 * each script. Each test calls Start first. Animated transitions are waited out with Run,
 * typically 0.35 to 0.6 s, before the asserts.
 */
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.Android;
using UnityEngine;
using Xunit;
using static Kit;
using static UnityEngine.Engine;

public class MenuTests
{
	/// <summary>
	/// Menu gathers every object wired into the mainmenu and settings scripts so tests can tap them
	/// directly.
	/// </summary>
	class Menu { public mainmenu mm; public settings set; public GameObject cam, gui, text, play, setting, exit, settingmenu, settingBack, levelselect, levelBack, confirm, yes, no; public AudioSource music; }

	/// <summary>
	/// Thirteen settings buttons in layout order. Pairs and triples of opposites sit next to each
	/// other, such as touch/tilt and the three graphics levels.
	/// </summary>
	static readonly string[] Choices = { "touch", "tilt", "small", "large", "music on", "music off", "sound fx on", "sound fx off", "graphics low", "graphics mid", "graphics high", "fixed", "dynamic" };

	/// <summary>The main menu scene: camera, menu script, its submenus and, if asked, the settings panel.</summary>
	static Menu MainMenu(bool withSettings)
	{
		var m = new Menu();
		Build(() =>
		{
			m.cam = Cam("Main Camera").gameObject;
			Anim(m.cam, "mainmenu camera", "exit menu", "settings menu", "level_select menu");
			m.gui = Obj("gui");
			Anim(m.gui, "mainmenu menu");
			m.text = Obj("enter the game");
			m.play = Button("play", Anim(Obj("play button"), "mainmenu play").gameObject, -4, 4);
			m.setting = Button("setting", Anim(Obj("setting button"), "mainmenu setting").gameObject, 0, 4);
			m.exit = Button("exit", Anim(Obj("exit button"), "mainmenu exit").gameObject, 4, 4);
			m.settingmenu = Obj("settings menu");
			m.settingBack = Button("back", m.settingmenu, 7, 2, "back button");
			m.levelselect = Obj("level select");
			m.levelBack = Button("back", m.levelselect, 7, 2, "back button");
			m.confirm = Obj("confirm exit");
			Anim(m.confirm, "confirmexit");
			m.yes = Button("yes", m.confirm, -2, -2);
			m.no = Button("no", m.confirm, 2, -2);
			m.confirm.SetActive(false);
			var menu = Obj("main menu");
			menu.AddComponent<AudioSource>();
			m.mm = menu.AddComponent<mainmenu>();
			m.mm.cam = m.cam; m.mm.gui = m.gui; m.mm.enterthegame_text = m.text; m.mm.confirmexit = m.confirm;
			m.mm.play_collider = m.play; m.mm.setting_collider = m.setting; m.mm.exit_collider = m.exit;
			m.mm.settingmenu = m.settingmenu; m.mm.levelselect_menu = m.levelselect; m.mm.click = Clip("click");
			// Without settings the scene stops here, so no graphics_level, menu music or settings
			// script exists.
			if (!withSettings) return;
			Obj("graphics level").AddComponent<graphics_level>();
			var musicGo = Obj("menu music");
			m.music = musicGo.AddComponent<AudioSource>();
			for (int i = 0; i < Choices.Length; i++)
				Button(Choices[i], m.settingmenu, -7 + i % 5 * 3, -4 + i / 5 * 2).AddComponent<TextMesh>();
			m.settingmenu.AddComponent<AudioSource>();
			m.set = m.settingmenu.AddComponent<settings>();
			m.set.mainmenuscript = menu; m.set.mainmenusound = musicGo; m.set.click = Clip("click");
		});
		Step();
		return m;
	}

	static GameObject Child(Menu m, string name) { return m.settingmenu.transform.FindChild(name).gameObject; }
	/// <summary>
	/// A button counts as highlighted only when its text color is exactly 255, 174, 0.
	/// </summary>
	static bool Orange(GameObject button) { var c = button.GetComponent<TextMesh>().color; return c.r == 255 && c.g == 174 && c.b == 0; }

	[Fact]
	public void Main_menu_intro_then_play_and_exit_open_and_close()
	{
		Start();
		var m = MainMenu(false);
		Assert.False(m.settingmenu.activeSelf);
		Assert.False(m.levelselect.activeSelf);
		// Tapping the intro text starts the camera animation. The text hides after 0.6 s.
		Tap(m.text);
		Assert.True(m.cam.animation.IsPlaying("mainmenu camera"));
		Run(0.6f);
		Assert.False(m.text.activeSelf);

		Tap(m.play);
		Assert.True(m.levelselect.activeSelf);
		Assert.True(m.cam.animation.IsPlaying("level_select menu"));
		Tap(m.levelBack);
		Run(0.6f);
		Assert.False(m.levelselect.activeSelf);

		// The exit confirm appears only after the camera move. "no" hides it at once without
		// quitting, and "yes" quits.
		Tap(m.exit);
		Assert.False(m.confirm.activeSelf);
		Run(0.6f);
		Assert.True(m.confirm.activeSelf);
		Tap(m.no);
		Assert.False(m.confirm.activeSelf);
		Assert.False(quit);
		Step();
		Tap(m.exit);
		Run(0.6f);
		Tap(m.yes);
		Assert.True(quit);
	}

	[Fact]
	public void Escape_opens_the_exit_confirm_and_back_from_settings_raises_savesetting()
	{
		Start();
		var m = MainMenu(false);
		// Escape opens the confirm after the camera move. A second Escape closes it within a step.
		KeyDown(KeyCode.Escape);
		Run(0.6f);
		Assert.True(m.confirm.activeSelf);
		KeyDown(KeyCode.Escape);
		Step();
		Assert.False(m.confirm.activeSelf);

		Step();
		Tap(m.setting);
		Assert.True(m.settingmenu.activeSelf);
		// Leaving settings raises savesetting at once, while the panel itself hides only after 0.6
		// s.
		Tap(m.settingBack);
		Assert.True(m.mm.savesetting);
		Run(0.6f);
		Assert.False(m.settingmenu.activeSelf);
	}

	/// <summary>The Play Games menu: login, leaderboard, achievements, info and the two link buttons.</summary>
	static GameObject[] PlayGamesMenu()
	{
		PlayGamesPlatform.Activate();
		var b = new GameObject[6];
		Build(() =>
		{
			Cam("Main Camera");
			var clips = new[] { "button press rotate", "leaderboard button", "achievement button" };
			// Buttons 0 to 2 form the left column at x = -6 and buttons 3 to 5 the right column at
			// x = 6. Each takes y = 4 - (i % 3) * 2 and its clip from i % 3, so button 4 sits at
			// (6, 2) with "leaderboard button".
			for (int i = 0; i < 6; i++) b[i] = Button("button" + i, null, i < 3 ? -6 : 6, 4 - i % 3 * 2, clips[i % 3], "button press size");
			var go = Obj("gui menu");
			go.AddComponent<AudioSource>();
			var g = go.AddComponent<gui_mainmenu>();
			g.login_button = b[0]; g.leaderboard_button = b[1]; g.achievement_button = b[2];
			g.info_button = b[3]; g.fb_button = b[4]; g.gplus_button = b[5];
			g.fb_link = "https://fb.example/game"; g.gplus_link = "https://plus.example/game";
		});
		Step();
		return b;
	}

	[Fact]
	public void Play_games_menu_signs_in_slides_buttons_and_opens_uis_and_links()
	{
		Start();
		var b = PlayGamesMenu();
		GameObject login = b[0], lb = b[1], ach = b[2];
		Assert.False(lb.activeSelf);
		var client = (AndroidClient)((PlayGamesPlatform)Social.Active).client;

		// Login sets the saved flag to 1 and slides in the leaderboard and achievement buttons.
		// Each of these opens its Play Games UI.
		Tap(login);
		Assert.Equal(1, PlayerPrefs.GetInt("authenticated"));
		Assert.True(lb.activeSelf && ach.activeSelf);
		Assert.True(lb.animation.IsPlaying("leaderboard button"));
		Tap(lb);
		Assert.StartsWith("leaderboards", client.shown.Last());
		Tap(ach);
		Assert.StartsWith("achievements", client.shown.Last());
		// A second login tap slides the two buttons out. They stay visible until the 0.45 s
		// animation ends.
		Tap(login);
		Assert.True(lb.activeSelf);
		Run(0.45f);
		Assert.False(lb.activeSelf || ach.activeSelf);

		// The info button reveals the two link buttons. Each tap must open its link, in tap order.
		Tap(b[3]);
		Assert.True(b[4].activeSelf && b[5].activeSelf);
		Tap(b[4]);
		Tap(b[5]);
		Assert.Equal(new[] { "https://fb.example/game", "https://plus.example/game" }, urls);
	}

	[Fact]
	public void Sign_in_refused_by_the_editor_client_saves_0()
	{
		Start();
		Application.isEditor = true;
		Tap(PlayGamesMenu()[0]);
		// The default of -1 tells an explicit 0 apart from a flag that was never saved.
		Assert.Equal(0, PlayerPrefs.GetInt("authenticated", -1));
	}

	[Fact]
	public void Settings_store_highlight_apply_and_save_each_choice()
	{
		Start();
		var m = MainMenu(true);
		Tap(m.setting);
		Step();
		// Each tuple names the tapped button, its preference key, the value expected there, and
		// the opposite button that must lose its highlight.
		var expected = new (string button, string key, object value, string pair)[]
		{
			("touch", "control_type", "touch", "tilt"), ("tilt", "control_type", "tilt", "touch"),
			("large", "control_size", 1, "small"), ("small", "control_size", 0, "large"),
			("music off", "background_music", 0, "music on"), ("music on", "background_music", 1, "music off"),
			("sound fx off", "sound_fx", 0, "sound fx on"), ("sound fx on", "sound_fx", 1, "sound fx off"),
			("graphics high", "graphics_level", 2, "graphics mid"), ("graphics mid", "graphics_level", 1, "graphics low"),
			("graphics low", "graphics_level", 0, "graphics high"),
			("dynamic", "camera_mode", 1, "fixed"), ("fixed", "camera_mode", 0, "dynamic"),
		};
		foreach (var e in expected)
		{
			Tap(Child(m, e.button));
			// A string value means the key is read with GetString. Otherwise it is read as an int
			// with -1 as the unset default.
			object saved = e.value is string ? PlayerPrefs.GetString(e.key) : PlayerPrefs.GetInt(e.key, -1);
			Assert.Equal(e.value, saved);
			Assert.True(Orange(Child(m, e.button)), e.button);
			Assert.False(Orange(Child(m, e.pair)), e.pair);
			// A selected button is also drawn larger than its opposite.
			Assert.True(Child(m, e.button).transform.localScale.x > Child(m, e.pair).transform.localScale.x, e.button);
			if (e.button == "music off") Assert.Equal(0, m.music.volume);
			// Quality level 3 is checked only after a step, after graphics high is chosen.
			if (e.button == "graphics high") { Step(); Assert.Equal(3, QualitySettings.GetQualityLevel()); }
		}
		// Thirteen taps, each playing one click.
		Assert.Equal(13, m.settingmenu.audio.oneShots.Count);
		Step();
		Tap(m.settingBack);
		Step();

		// After Restart the last tap on each key wins: tilt, graphics low (0), fixed (0) and music
		// on (1).
		Restart();
		Assert.Equal("tilt", PlayerPrefs.GetString("control_type"));
		Assert.Equal(0, PlayerPrefs.GetInt("graphics_level", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("camera_mode", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("background_music", -1));
	}

	[Fact]
	public void Settings_highlight_the_defaults_on_a_first_start()
	{
		Start();
		var m = MainMenu(true);
		Tap(m.setting);
		Step();
		// On a fresh start exactly these six choices are highlighted, and the menu music is at
		// full volume.
		foreach (var name in Choices)
			Assert.Equal(new[] { "tilt", "small", "music on", "sound fx on", "graphics mid", "fixed" }.Contains(name), Orange(Child(m, name)));
		Assert.Equal(1, m.music.volume);
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(0, 0)]
	[InlineData(1, 0)]
	public void Saved_music_and_sound_choices_switch_level_and_menu_audio(int music, int fx)
	{
		Start();
		PlayerPrefs.SetInt("background_music", music);
		PlayerPrefs.SetInt("sound_fx", fx);
		AudioSource level = null, menu = null;
		Build(() =>
		{
			var lm = Obj("level music");
			level = lm.AddComponent<AudioSource>();
			level.clip = Clip("music");
			lm.AddComponent<level_music>();
			var mm = Obj("menu music");
			menu = mm.AddComponent<AudioSource>();
			menu.volume = 0.5f;
			mm.AddComponent<mainmenumusic_on_awake>();
		});
		Step();
		// Level music plays only when the saved music flag is 1. The listener volume follows the
		// sound fx flag, and the menu music volume moves from 0.5 to the music flag.
		Assert.Equal(music == 1, level.enabled && level.isPlaying);
		Assert.Equal(fx, AudioListener.volume);
		Assert.Equal(music, menu.volume);
	}

	/// <summary>
	/// Levels gives tests the tiles, page arrows, loading screen, popup and control picker wired
	/// into select_level.
	/// </summary>
	class Levels { public select_level sel; public GameObject[] tiles = new GameObject[3]; public GameObject next, prev, loading, popup, returnButton, ask, tilt; }

	/// <summary>The level select panel: three tiles under a page, the arrows, the popup and the touch/tilt picker.</summary>
	static Levels LevelSelect()
	{
		var l = new Levels();
		Build(() =>
		{
			Cam("Main Camera");
			var menu = Obj("level select menu");
			var go = Obj("levels", menu);
			go.AddComponent<AudioSource>();
			Anim(go, "levelmoveup", "nextpage");
			var page = Obj("page", go);
			for (int i = 0; i < 3; i++)
			{
				// The tiles stand for level1 to level3 at x = -5, 0 and 5, each with a time text
				// and five star objects.
				var tile = l.tiles[i] = Button("level" + (i + 1), page, -5 + 5 * i, 0, "tile");
				tile.AddComponent<SpriteRenderer>();
				var stats = tile.AddComponent<show_level_stats>();
				stats.leveltime = Obj("time", tile);
				stats.leveltime.AddComponent<TextMesh>();
				stats.stars = Enumerable.Range(0, 5).Select(s => Obj("star" + s, tile)).ToArray();
			}
			l.next = Button("next", go, 7, -4, "arrow");
			l.prev = Button("previous", go, -7, -4, "arrow");
			l.loading = Obj("loading");
			l.loading.AddComponent<GUITexture>();
			l.popup = Obj("popup");
			Anim(l.popup, "popup flyin", "popup flyout");
			var pop = l.popup.AddComponent<popup>();
			pop.popup_bk = Obj("popup bk", l.popup);
			pop.popup_bk.AddComponent<GUITexture>();
			l.returnButton = pop.return_button = Obj("return", l.popup);
			pop.return_button.AddComponent<GUITexture>();
			pop.text_info = Obj("info", l.popup);
			pop.text_info.AddComponent<GUIText>();
			l.popup.SetActive(false);
			l.ask = Obj("touch or tilt");
			Anim(l.ask, "popup tiltortouch");
			var tot = l.ask.AddComponent<touch_or_tilt>();
			tot.touch_type = Button("touch type", l.ask, -3, 0);
			l.tilt = tot.tilt_type = Button("tilt type", l.ask, 3, 0);
			tot.levelselect_menu = menu; tot.loadingScreen = l.loading;
			l.ask.SetActive(false);
			l.sel = go.AddComponent<select_level>();
			l.sel.nextpagearrow = l.next; l.sel.previospagearrow = l.prev; l.sel.loadingscreen = l.loading;
			l.sel._popup = l.popup; l.sel.lock_icon = new Sprite(); l.sel.ask_control_type = l.ask; l.sel.click = Clip("click");
		});
		Step();
		return l;
	}

	static void Played(int level, int stars, float time)
	{
		// The key format, with a space before the colon, matches the keys read in LevelTests.
		PlayerPrefs.SetInt("level" + level + " :is_played", 1);
		PlayerPrefs.SetInt("level" + level + " :stars_collected", stars);
		PlayerPrefs.SetFloat("level" + level + " :time_taken", time);
	}

	[Fact]
	public void Level_select_shows_stats_locks_pages_and_loads_an_open_level()
	{
		Start();
		Played(1, 3, 75.456f);
		Played(2, 2, 90f);
		var l = LevelSelect();
		// Traced: 75.456 s shows as 1:15:45, one minute, 15 s and two digits of the fraction.
		// Three stars turn on the first three of the five star objects.
		Assert.Equal("1:15:45", l.tiles[0].transform.FindChild("time").GetComponent<TextMesh>().text);
		Assert.Equal(new[] { true, true, true, false, false }, l.tiles[0].GetComponent<show_level_stats>().stars.Select(s => s.activeSelf));
		// Level2 is open after three stars in level1, so it has no sprite. Level3 gets the lock
		// icon and hides its time because it was never played.
		Assert.Null(l.tiles[1].GetComponent<SpriteRenderer>().sprite);
		Assert.Same(l.sel.lock_icon, l.tiles[2].GetComponent<SpriteRenderer>().sprite);
		Assert.False(l.tiles[2].transform.FindChild("time").gameObject.activeSelf);

		// Tapping locked level3 shows the popup with the unlock rule, since level2 has only two
		// stars. The return button closes it.
		Tap(l.tiles[2]);
		Run(0.6f);
		Assert.True(l.popup.activeSelf);
		Assert.Equal("Get atleast 3 Stars in Level 2\n to unlock this level", l.popup.transform.FindChild("info").guiText.text);
		Press(l.returnButton.guiTexture, TouchPhase.Began);
		Run(0.6f);
		Assert.False(l.popup.activeSelf);

		// Going to the next page swaps which arrow shows, and going back restores it.
		Tap(l.next);
		Step();
		Assert.True(l.prev.activeSelf);
		Assert.False(l.next.activeSelf);
		Tap(l.prev);
		Step();
		Assert.True(l.next.activeSelf);

		// An open level loads within half a second, and no errors may be logged on the way.
		Tap(l.tiles[1]);
		Run(0.5f);
		Assert.Equal("level2", Application.loadedLevelName);
		Assert.Empty(errors);
	}

	[Theory]
	[InlineData(3, true)]
	[InlineData(2, false)]
	[InlineData(0, false)]
	public void A_level_opens_only_after_3_stars_in_the_one_before(int starsInLevel1, bool open)
	{
		Start();
		if (starsInLevel1 > 0) Played(1, starsInLevel1, 60);
		var l = LevelSelect();
		// Level1 is always unlocked. Level2 opens only with at least three stars saved in level1,
		// and an unplayed level1 counts as none.
		Assert.True(l.tiles[0].GetComponent<show_level_stats>().is_level_unlocked);
		Assert.Equal(open, l.tiles[1].GetComponent<show_level_stats>().is_level_unlocked);
	}

	[Fact]
	public void The_first_play_of_level1_asks_touch_or_tilt_saves_it_and_loads_level1()
	{
		Start();
		var l = LevelSelect();
		// With no control type saved, the first play hides the level menu and asks touch or tilt.
		// Picking tilt shows loading, loads level1 and saves the choice.
		Tap(l.tiles[0]);
		Run(1.1f);
		Assert.False(l.sel.gameObject.activeSelf);
		Assert.True(l.ask.activeSelf);
		Tap(l.tilt);
		Assert.True(l.loading.activeSelf);
		Step();
		Assert.Equal("level1", Application.loadedLevelName);
		Restart();
		Assert.Equal("tilt", PlayerPrefs.GetString("control_type"));
	}

	/// <summary>
	/// Pause collects the pause button, its menus, the gas control and the checkpoint, all wired
	/// into the pause script.
	/// </summary>
	class Pause { public GameObject button, menu, exitMenu, resume, restart, mainmenu, exit, yes, no, checkpoint; public GUITexture gas; }

	/// <summary>Registers level1 with the pause button and menus, and loads it.</summary>
	static Pause PauseLevel()
	{
		var p = new Pause();
		// The scene builder fills p. After a reload, the restart test expects p to point at the
		// newly built objects.
		Scene("level1", () =>
		{
			var controller = Obj("gui controller", null, "gui controller");
			p.gas = Obj("gas", controller).AddComponent<GUITexture>();
			var otd = Cam("gui camera", "Untagged");
			p.button = Button("pause", null, 7, 4);
			p.button.AddComponent<AudioSource>();
			p.menu = Obj("pause menu");
			p.resume = Button("resume", p.menu, 0, 2, "gui button down");
			p.restart = Button("restart", p.menu, 0, 0, "gui button down");
			p.mainmenu = Button("main menu", p.menu, 0, -2, "gui button down");
			p.exit = Button("exit", p.menu, 0, -4, "gui button down");
			p.exitMenu = Obj("exit menu");
			p.yes = Button("yes", p.exitMenu, -3, 0, "gui button down");
			p.no = Button("no", p.exitMenu, 3, 0, "gui button down");
			p.checkpoint = Obj("checkpoint");
			var pause = p.button.AddComponent<pause>();
			pause.pausemenu = p.menu; pause.pausemenubk = Obj("pause bk"); pause.pauseexitmenu = p.exitMenu;
			pause.checkpoint_button = p.checkpoint; pause.resume_button = p.resume; pause.restart_button = p.restart;
			pause.mainmenu_button = p.mainmenu; pause.exit_button = p.exit; pause.exit_yes_button = p.yes; pause.exit_no_button = p.no;
			pause.background = Anim(Obj("background"), "background anim").gameObject;
			pause.guicamera = otd.gameObject; pause.click = Clip("click");
		});
		Load("level1");
		Step();
		return p;
	}

	static void Paused(Pause p, bool paused)
	{
		Assert.Equal(paused, p.menu.activeSelf);
		// A paused game hides the gas control and checkpoint, mutes the listener and slows time to
		// 0.0001 rather than 0.
		Assert.Equal(paused, !p.gas.enabled);
		Assert.Equal(paused, !p.checkpoint.activeSelf);
		Assert.Equal(paused ? 0 : 1, AudioListener.volume);
		Assert.Equal(paused ? 0.0001f : 1, Time.timeScale);
	}

	[Fact]
	public void Pause_freezes_and_its_menu_resumes_exits_no_and_goes_to_main_menu()
	{
		Start();
		var p = PauseLevel();
		// A long run first, so pausing happens well into play.
		Run(70);
		Tap(p.button);
		Paused(p, true);
		Tap(p.exit);
		Run(0.35f);
		Assert.True(p.exitMenu.activeSelf);
		Assert.False(p.menu.activeSelf);
		Tap(p.no);
		Run(0.35f);
		Assert.True(p.menu.activeSelf);
		// Resume keeps time frozen until its 0.35 s animation ends.
		Tap(p.resume);
		Assert.Equal(0.0001f, Time.timeScale);
		Run(0.35f);
		Paused(p, false);

		// Releasing Escape pauses the game. Main menu then loads and restores normal time.
		KeyUp(KeyCode.Escape);
		Step();
		Paused(p, true);
		Tap(p.mainmenu);
		Run(0.35f);
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Resume_leaves_sound_fx_off_when_they_are_set_off()
	{
		Start();
		PlayerPrefs.SetInt("sound_fx", 0);
		var p = PauseLevel();
		Tap(p.button);
		Tap(p.resume);
		Run(0.35f);
		Assert.False(p.menu.activeSelf);
		// Resume must keep the listener at 0 when sound fx are saved off.
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void Pause_restart_reloads_the_level_and_exit_yes_quits()
	{
		Start();
		var p = PauseLevel();
		var before = p.button;
		Tap(p.button);
		Tap(p.restart);
		Run(0.35f);
		Assert.Equal("level1", Application.loadedLevelName);
		// Restart reloads level1: the old button is destroyed, a new one is built and time is
		// normal again.
		Assert.False(before);
		Assert.True(p.button);
		Assert.Equal(1, Time.timeScale);

		Tap(p.button);
		Tap(p.exit);
		Run(0.35f);
		Tap(p.yes);
		Run(0.35f);
		Assert.True(quit);
	}

	/// <summary>The game completed scene on a 1280 x 720 screen.</summary>
	static GameObject[] LastLevel()
	{
		// The screen size is set before the scene is built, since the font sizes checked below are
		// expected for 1280 x 720.
		Screen.width = 1280; Screen.height = 720;
		var b = new GameObject[3];
		Build(() =>
		{
			Obj("full game features").AddComponent<GUIText>();
			Obj("description").AddComponent<GUIText>();
			for (int i = 0; i < 2; i++)
			{
				b[i] = Obj(i == 0 ? "mainmenu button" : "review button");
				// The two buttons sit at x = 0.3 and 0.7 with a 120 x 60 inset centered on each.
				b[i].transform.position = new Vector3(0.3f + 0.4f * i, 0.2f, 0);
				b[i].AddComponent<GUITexture>().pixelInset = new Rect(-60, -30, 120, 60);
				Anim(b[i], "mainmenu button");
				Obj(i == 0 ? "main menu" : "review", b[i]).AddComponent<GUIText>();
			}
			b[2] = Anim(Obj("fade"), "fade out").gameObject;
			var last = Obj("last level").AddComponent<last_level>();
			last.mainmenu_button = b[0]; last.review_button = b[1]; last.fadeout = b[2];
			last.full_version = "https://store.example/full";
		});
		Step();
		return b;
	}

	[Fact]
	public void Game_completed_sizes_fonts_fades_and_its_buttons_review_and_go_to_main_menu()
	{
		Start();
		var b = LastLevel();
		Assert.Equal(64, GameObject.Find("full game features").guiText.fontSize);
		Assert.Equal(49, GameObject.Find("description").guiText.fontSize);
		Assert.Equal(42, b[0].transform.FindChild("main menu").guiText.fontSize);
		Run(0.6f);
		Assert.False(b[2].activeSelf);
		// Review opens the store link once. Main menu first plays its button animation, then loads
		// the main menu.
		Press(b[1].guiTexture, TouchPhase.Began);
		Run(0.6f);
		Assert.Equal(new[] { "https://store.example/full" }, urls);
		Press(b[0].guiTexture, TouchPhase.Began);
		Step();
		Assert.True(b[0].animation.isPlaying);
		Run(0.6f);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void Escape_in_game_completed_goes_to_main_menu()
	{
		Start();
		LastLevel();
		// Releasing Escape here leads to the main menu within 0.6 s.
		KeyUp(KeyCode.Escape);
		Run(0.6f);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}
}
