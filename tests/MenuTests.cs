using System.Linq;
using GooglePlayGames;
using GooglePlayGames.Android;
using UnityEngine;
using Xunit;

public class MenuTests
{
	class Menu { public mainmenu mm; public settings set; public GameObject cam, gui, text, play, setting, exit, settingmenu, settingBack, levelselect, levelBack, confirm, yes, no; public AudioSource music; }

	static readonly string[] Choices = { "touch", "tilt", "small", "large", "music on", "music off", "sound fx on", "sound fx off", "graphics low", "graphics mid", "graphics high", "fixed", "dynamic" };

	/// <summary>The main menu scene: camera, menu script, its submenus and, if asked, the settings panel.</summary>
	static Menu MainMenu(bool withSettings)
	{
		var m = new Menu();
		Engine.Build(() =>
		{
			m.cam = Kit.Cam("Main Camera").gameObject;
			Kit.Anim(m.cam, "mainmenu camera", "exit menu", "settings menu", "level_select menu");
			m.gui = Kit.Obj("gui");
			Kit.Anim(m.gui, "mainmenu menu");
			m.text = Kit.Obj("enter the game");
			m.play = Kit.Button("play", Kit.Anim(Kit.Obj("play button"), "mainmenu play").gameObject, -4, 4);
			m.setting = Kit.Button("setting", Kit.Anim(Kit.Obj("setting button"), "mainmenu setting").gameObject, 0, 4);
			m.exit = Kit.Button("exit", Kit.Anim(Kit.Obj("exit button"), "mainmenu exit").gameObject, 4, 4);
			m.settingmenu = Kit.Obj("settings menu");
			m.settingBack = Kit.Button("back", m.settingmenu, 7, 2, "back button");
			m.levelselect = Kit.Obj("level select");
			m.levelBack = Kit.Button("back", m.levelselect, 7, 2, "back button");
			m.confirm = Kit.Obj("confirm exit");
			Kit.Anim(m.confirm, "confirmexit");
			m.yes = Kit.Button("yes", m.confirm, -2, -2);
			m.no = Kit.Button("no", m.confirm, 2, -2);
			m.confirm.SetActive(false);
			var menu = Kit.Obj("main menu");
			menu.AddComponent<AudioSource>();
			m.mm = menu.AddComponent<mainmenu>();
			m.mm.cam = m.cam; m.mm.gui = m.gui; m.mm.enterthegame_text = m.text; m.mm.confirmexit = m.confirm;
			m.mm.play_collider = m.play; m.mm.setting_collider = m.setting; m.mm.exit_collider = m.exit;
			m.mm.settingmenu = m.settingmenu; m.mm.levelselect_menu = m.levelselect; m.mm.click = Kit.Clip("click");
			if (!withSettings) return;
			Kit.Obj("graphics level").AddComponent<graphics_level>();
			var musicGo = Kit.Obj("menu music");
			m.music = musicGo.AddComponent<AudioSource>();
			for (int i = 0; i < Choices.Length; i++)
				Kit.Button(Choices[i], m.settingmenu, -7 + i % 5 * 3, -4 + i / 5 * 2).AddComponent<TextMesh>();
			m.settingmenu.AddComponent<AudioSource>();
			m.set = m.settingmenu.AddComponent<settings>();
			m.set.mainmenuscript = menu; m.set.mainmenusound = musicGo; m.set.click = Kit.Clip("click");
		});
		Engine.Step();
		return m;
	}

	static GameObject Child(Menu m, string name) { return m.settingmenu.transform.FindChild(name).gameObject; }
	static bool Orange(GameObject button) { var c = button.GetComponent<TextMesh>().color; return c.r == 255 && c.g == 174 && c.b == 0; }

	[Fact]
	public void J2_main_menu_intro_then_play_and_exit_open_and_close()
	{
		Kit.Start();
		var m = MainMenu(false);
		Assert.False(m.settingmenu.activeSelf);
		Assert.False(m.levelselect.activeSelf);
		Kit.Tap(m.text);
		Assert.True(m.cam.animation.IsPlaying("mainmenu camera"));
		Engine.Run(0.6f);
		Assert.False(m.text.activeSelf);

		Kit.Tap(m.play);
		Assert.True(m.levelselect.activeSelf);
		Assert.True(m.cam.animation.IsPlaying("level_select menu"));
		Kit.Tap(m.levelBack);
		Engine.Run(0.6f);
		Assert.False(m.levelselect.activeSelf);

		Kit.Tap(m.exit);
		Assert.False(m.confirm.activeSelf);
		Engine.Run(0.6f);
		Assert.True(m.confirm.activeSelf);
		Kit.Tap(m.no);
		Assert.False(m.confirm.activeSelf);
		Assert.False(Engine.quit);
		Engine.Step();
		Kit.Tap(m.exit);
		Engine.Run(0.6f);
		Kit.Tap(m.yes);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Escape_opens_the_exit_confirm_and_back_from_settings_raises_savesetting()
	{
		Kit.Start();
		var m = MainMenu(false);
		Engine.KeyDown(KeyCode.Escape);
		Engine.Run(0.6f);
		Assert.True(m.confirm.activeSelf);
		Engine.KeyDown(KeyCode.Escape);
		Engine.Step();
		Assert.False(m.confirm.activeSelf);

		Engine.Step();
		Kit.Tap(m.setting);
		Assert.True(m.settingmenu.activeSelf);
		Kit.Tap(m.settingBack);
		Assert.True(m.mm.savesetting);
		Engine.Run(0.6f);
		Assert.False(m.settingmenu.activeSelf);
	}

	[Fact]
	public void J3_play_games_menu_signs_in_slides_buttons_and_opens_uis_and_links()
	{
		Kit.Start();
		PlayGamesPlatform.Activate();
		GameObject login = null, lb = null, ach = null, info = null, fb = null, gplus = null;
		Engine.Build(() =>
		{
			Kit.Cam("Main Camera");
			login = Kit.Button("login", null, -6, 4, "button press rotate");
			lb = Kit.Button("leaderboard", null, -6, 2, "leaderboard button", "button press size");
			ach = Kit.Button("achievements", null, -6, 0, "achievement button", "button press size");
			info = Kit.Button("info", null, 6, 4, "button press rotate");
			fb = Kit.Button("fb", null, 6, 2, "leaderboard button", "button press size");
			gplus = Kit.Button("gplus", null, 6, 0, "achievement button", "button press size");
			var go = Kit.Obj("gui menu");
			go.AddComponent<AudioSource>();
			var g = go.AddComponent<gui_mainmenu>();
			g.login_button = login; g.leaderboard_button = lb; g.achievement_button = ach;
			g.info_button = info; g.fb_button = fb; g.gplus_button = gplus;
			g.fb_link = "https://fb.example/game"; g.gplus_link = "https://plus.example/game";
		});
		Engine.Step();
		Assert.False(lb.activeSelf);
		var client = (AndroidClient)((PlayGamesPlatform)Social.Active).client;

		Kit.Tap(login);
		Assert.Equal(1, PlayerPrefs.GetInt("authenticated"));
		Assert.True(lb.activeSelf && ach.activeSelf);
		Assert.True(lb.animation.IsPlaying("leaderboard button"));
		Kit.Tap(lb);
		Assert.StartsWith("leaderboards", client.shown.Last());
		Kit.Tap(ach);
		Assert.StartsWith("achievements", client.shown.Last());
		Kit.Tap(login);
		Assert.True(lb.activeSelf);
		Engine.Run(0.45f);
		Assert.False(lb.activeSelf || ach.activeSelf);

		Kit.Tap(info);
		Assert.True(fb.activeSelf && gplus.activeSelf);
		Kit.Tap(fb);
		Kit.Tap(gplus);
		Assert.Equal(new[] { "https://fb.example/game", "https://plus.example/game" }, Engine.urls);
	}

	[Fact]
	public void Sign_in_refused_by_the_editor_client_saves_0()
	{
		Kit.Start();
		Application.isEditor = true;
		PlayGamesPlatform.Activate();
		GameObject login = null;
		Engine.Build(() =>
		{
			Kit.Cam("Main Camera");
			login = Kit.Button("login", null, -6, 4, "button press rotate");
			var go = Kit.Obj("gui menu");
			go.AddComponent<AudioSource>();
			var g = go.AddComponent<gui_mainmenu>();
			g.login_button = login;
			g.leaderboard_button = Kit.Obj("leaderboard"); g.achievement_button = Kit.Obj("achievements");
			g.info_button = Kit.Obj("info"); g.fb_button = Kit.Obj("fb"); g.gplus_button = Kit.Obj("gplus");
			Kit.Anim(g.leaderboard_button, "leaderboard button");
			Kit.Anim(g.achievement_button, "achievement button");
		});
		Engine.Step();
		Kit.Tap(login);
		Assert.Equal(0, PlayerPrefs.GetInt("authenticated", -1));
	}

	[Fact]
	public void J4_settings_store_highlight_apply_and_save_each_choice()
	{
		Kit.Start();
		var m = MainMenu(true);
		Kit.Tap(m.setting);
		Engine.Step();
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
			Kit.Tap(Child(m, e.button));
			object saved = e.value is string ? PlayerPrefs.GetString(e.key) : PlayerPrefs.GetInt(e.key, -1);
			Assert.Equal(e.value, saved);
			Assert.True(Orange(Child(m, e.button)), e.button);
			Assert.False(Orange(Child(m, e.pair)), e.pair);
			Assert.True(Child(m, e.button).transform.localScale.x > Child(m, e.pair).transform.localScale.x, e.button);
			if (e.button == "music off") Assert.Equal(0, m.music.volume);
			if (e.button == "graphics high") { Engine.Step(); Assert.Equal(3, QualitySettings.GetQualityLevel()); }
		}
		Assert.Equal(13, m.settingmenu.audio.oneShots.Count);
		Engine.Step();
		Kit.Tap(m.settingBack);
		Engine.Step();

		Kit.Restart();
		Assert.Equal("tilt", PlayerPrefs.GetString("control_type"));
		Assert.Equal(0, PlayerPrefs.GetInt("graphics_level", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("camera_mode", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("background_music", -1));
	}

	[Fact]
	public void Settings_highlight_the_defaults_on_a_first_start()
	{
		Kit.Start();
		var m = MainMenu(true);
		Kit.Tap(m.setting);
		Engine.Step();
		foreach (var name in Choices)
			Assert.Equal(new[] { "tilt", "small", "music on", "sound fx on", "graphics mid", "fixed" }.Contains(name), Orange(Child(m, name)));
		Assert.Equal(1, m.music.volume);
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(0, 0)]
	[InlineData(1, 0)]
	public void J5_saved_music_and_sound_choices_switch_level_and_menu_audio(int music, int fx)
	{
		Kit.Start();
		PlayerPrefs.SetInt("background_music", music);
		PlayerPrefs.SetInt("sound_fx", fx);
		AudioSource level = null, menu = null;
		Engine.Build(() =>
		{
			var lm = Kit.Obj("level music");
			level = lm.AddComponent<AudioSource>();
			level.clip = Kit.Clip("music");
			lm.AddComponent<level_music>();
			var mm = Kit.Obj("menu music");
			menu = mm.AddComponent<AudioSource>();
			menu.volume = 0.5f;
			mm.AddComponent<mainmenumusic_on_awake>();
		});
		Engine.Step();
		Assert.Equal(music == 1, level.enabled && level.isPlaying);
		Assert.Equal(fx, AudioListener.volume);
		Assert.Equal(music, menu.volume);
	}

	class Levels { public select_level sel; public GameObject[] tiles = new GameObject[3]; public GameObject next, prev, loading, popup, returnButton, ask, tilt; }

	/// <summary>The level select panel: three tiles under a page, the arrows, the popup and the touch/tilt picker.</summary>
	static Levels LevelSelect()
	{
		var l = new Levels();
		Engine.Build(() =>
		{
			Kit.Cam("Main Camera");
			var menu = Kit.Obj("level select menu");
			var go = Kit.Obj("levels", menu);
			go.AddComponent<AudioSource>();
			Kit.Anim(go, "levelmoveup", "nextpage");
			var page = Kit.Obj("page", go);
			for (int i = 0; i < 3; i++)
			{
				var tile = l.tiles[i] = Kit.Button("level" + (i + 1), page, -5 + 5 * i, 0, "tile");
				tile.AddComponent<SpriteRenderer>();
				var stats = tile.AddComponent<show_level_stats>();
				stats.leveltime = Kit.Obj("time", tile);
				stats.leveltime.AddComponent<TextMesh>();
				stats.stars = Enumerable.Range(0, 5).Select(s => Kit.Obj("star" + s, tile)).ToArray();
			}
			l.next = Kit.Button("next", go, 7, -4, "arrow");
			l.prev = Kit.Button("previous", go, -7, -4, "arrow");
			l.loading = Kit.Obj("loading");
			l.loading.AddComponent<GUITexture>();
			l.popup = Kit.Obj("popup");
			Kit.Anim(l.popup, "popup flyin", "popup flyout");
			var pop = l.popup.AddComponent<popup>();
			pop.popup_bk = Kit.Obj("popup bk", l.popup);
			pop.popup_bk.AddComponent<GUITexture>();
			l.returnButton = pop.return_button = Kit.Obj("return", l.popup);
			pop.return_button.AddComponent<GUITexture>();
			pop.text_info = Kit.Obj("info", l.popup);
			pop.text_info.AddComponent<GUIText>();
			l.popup.SetActive(false);
			l.ask = Kit.Obj("touch or tilt");
			Kit.Anim(l.ask, "popup tiltortouch");
			var tot = l.ask.AddComponent<touch_or_tilt>();
			tot.touch_type = Kit.Button("touch type", l.ask, -3, 0);
			l.tilt = tot.tilt_type = Kit.Button("tilt type", l.ask, 3, 0);
			tot.levelselect_menu = menu; tot.loadingScreen = l.loading;
			l.ask.SetActive(false);
			l.sel = go.AddComponent<select_level>();
			l.sel.nextpagearrow = l.next; l.sel.previospagearrow = l.prev; l.sel.loadingscreen = l.loading;
			l.sel._popup = l.popup; l.sel.lock_icon = new Sprite(); l.sel.ask_control_type = l.ask; l.sel.click = Kit.Clip("click");
		});
		Engine.Step();
		return l;
	}

	static void Played(int level, int stars, float time)
	{
		PlayerPrefs.SetInt("level" + level + " :is_played", 1);
		PlayerPrefs.SetInt("level" + level + " :stars_collected", stars);
		PlayerPrefs.SetFloat("level" + level + " :time_taken", time);
	}

	[Fact]
	public void J6_level_select_shows_stats_locks_pages_and_loads_an_open_level()
	{
		Kit.Start();
		Played(1, 3, 75.456f);
		Played(2, 2, 90f);
		var l = LevelSelect();
		Assert.Equal("1:15:45", l.tiles[0].transform.FindChild("time").GetComponent<TextMesh>().text);
		Assert.Equal(new[] { true, true, true, false, false }, l.tiles[0].GetComponent<show_level_stats>().stars.Select(s => s.activeSelf));
		Assert.Null(l.tiles[1].GetComponent<SpriteRenderer>().sprite);
		Assert.Same(l.sel.lock_icon, l.tiles[2].GetComponent<SpriteRenderer>().sprite);
		Assert.False(l.tiles[2].transform.FindChild("time").gameObject.activeSelf);

		Kit.Tap(l.tiles[2]);
		Engine.Run(0.6f);
		Assert.True(l.popup.activeSelf);
		Assert.Equal("Get atleast 3 Stars in Level 2\n to unlock this level", l.popup.transform.FindChild("info").guiText.text);
		Kit.Press(l.returnButton.guiTexture, TouchPhase.Began);
		Engine.Run(0.6f);
		Assert.False(l.popup.activeSelf);

		Kit.Tap(l.next);
		Engine.Step();
		Assert.True(l.prev.activeSelf);
		Assert.False(l.next.activeSelf);
		Kit.Tap(l.prev);
		Engine.Step();
		Assert.True(l.next.activeSelf);

		Kit.Tap(l.tiles[1]);
		Engine.Run(0.5f);
		Assert.Equal("level2", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(3, true)]
	[InlineData(2, false)]
	[InlineData(0, false)]
	public void A_level_opens_only_after_3_stars_in_the_one_before(int starsInLevel1, bool open)
	{
		Kit.Start();
		if (starsInLevel1 > 0) Played(1, starsInLevel1, 60);
		var l = LevelSelect();
		Assert.True(l.tiles[0].GetComponent<show_level_stats>().is_level_unlocked);
		Assert.Equal(open, l.tiles[1].GetComponent<show_level_stats>().is_level_unlocked);
	}

	[Fact]
	public void The_first_play_of_level1_asks_touch_or_tilt_saves_it_and_loads_level1()
	{
		Kit.Start();
		var l = LevelSelect();
		Kit.Tap(l.tiles[0]);
		Engine.Run(1.1f);
		Assert.False(l.sel.gameObject.activeSelf);
		Assert.True(l.ask.activeSelf);
		Kit.Tap(l.tilt);
		Assert.True(l.loading.activeSelf);
		Engine.Step();
		Assert.Equal("level1", Application.loadedLevelName);
		Kit.Restart();
		Assert.Equal("tilt", PlayerPrefs.GetString("control_type"));
	}

	class Pause { public GameObject button, menu, exitMenu, resume, restart, mainmenu, exit, yes, no, checkpoint; public GUITexture gas; }

	/// <summary>Registers level1 with the pause button and menus, and loads it.</summary>
	static Pause PauseLevel()
	{
		var p = new Pause();
		Engine.Scene("level1", () =>
		{
			var controller = Kit.Obj("gui controller", null, "gui controller");
			p.gas = Kit.Obj("gas", controller).AddComponent<GUITexture>();
			var otd = Kit.Cam("gui camera", "Untagged");
			p.button = Kit.Button("pause", null, 7, 4);
			p.button.AddComponent<AudioSource>();
			p.menu = Kit.Obj("pause menu");
			p.resume = Kit.Button("resume", p.menu, 0, 2, "gui button down");
			p.restart = Kit.Button("restart", p.menu, 0, 0, "gui button down");
			p.mainmenu = Kit.Button("main menu", p.menu, 0, -2, "gui button down");
			p.exit = Kit.Button("exit", p.menu, 0, -4, "gui button down");
			p.exitMenu = Kit.Obj("exit menu");
			p.yes = Kit.Button("yes", p.exitMenu, -3, 0, "gui button down");
			p.no = Kit.Button("no", p.exitMenu, 3, 0, "gui button down");
			p.checkpoint = Kit.Obj("checkpoint");
			var pause = p.button.AddComponent<pause>();
			pause.pausemenu = p.menu; pause.pausemenubk = Kit.Obj("pause bk"); pause.pauseexitmenu = p.exitMenu;
			pause.checkpoint_button = p.checkpoint; pause.resume_button = p.resume; pause.restart_button = p.restart;
			pause.mainmenu_button = p.mainmenu; pause.exit_button = p.exit; pause.exit_yes_button = p.yes; pause.exit_no_button = p.no;
			pause.background = Kit.Anim(Kit.Obj("background"), "background anim").gameObject;
			pause.guicamera = otd.gameObject; pause.click = Kit.Clip("click");
		});
		Engine.Load("level1");
		Engine.Step();
		return p;
	}

	static void Paused(Pause p, bool paused)
	{
		Assert.Equal(paused, p.menu.activeSelf);
		Assert.Equal(paused, !p.gas.enabled);
		Assert.Equal(paused, !p.checkpoint.activeSelf);
		Assert.Equal(paused ? 0 : 1, AudioListener.volume);
		Assert.Equal(paused ? 0.0001f : 1, Time.timeScale);
	}

	[Fact]
	public void J14_pause_freezes_and_its_menu_resumes_exits_no_and_goes_to_main_menu()
	{
		Kit.Start();
		var p = PauseLevel();
		Kit.Tap(p.button);
		Paused(p, true);
		Kit.Tap(p.exit);
		Engine.Run(0.35f);
		Assert.True(p.exitMenu.activeSelf);
		Assert.False(p.menu.activeSelf);
		Kit.Tap(p.no);
		Engine.Run(0.35f);
		Assert.True(p.menu.activeSelf);
		Kit.Tap(p.resume);
		Assert.Equal(0.0001f, Time.timeScale);
		Engine.Run(0.35f);
		Paused(p, false);

		Engine.KeyUp(KeyCode.Escape);
		Engine.Step();
		Paused(p, true);
		Kit.Tap(p.mainmenu);
		Engine.Run(0.35f);
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Pause_restart_reloads_the_level_and_exit_yes_quits()
	{
		Kit.Start();
		var p = PauseLevel();
		var before = p.button;
		Kit.Tap(p.button);
		Kit.Tap(p.restart);
		Engine.Run(0.35f);
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.False(before);
		Assert.True(p.button);
		Assert.Equal(1, Time.timeScale);

		Kit.Tap(p.button);
		Kit.Tap(p.exit);
		Engine.Run(0.35f);
		Kit.Tap(p.yes);
		Engine.Run(0.35f);
		Assert.True(Engine.quit);
	}

	/// <summary>The game completed scene on a 1280 x 720 screen.</summary>
	static GameObject[] LastLevel()
	{
		Screen.width = 1280; Screen.height = 720;
		var b = new GameObject[3];
		Engine.Build(() =>
		{
			Kit.Obj("full game features").AddComponent<GUIText>();
			Kit.Obj("description").AddComponent<GUIText>();
			for (int i = 0; i < 2; i++)
			{
				b[i] = Kit.Obj(i == 0 ? "mainmenu button" : "review button");
				b[i].transform.position = new Vector3(0.3f + 0.4f * i, 0.2f, 0);
				b[i].AddComponent<GUITexture>().pixelInset = new Rect(-60, -30, 120, 60);
				Kit.Anim(b[i], "mainmenu button");
				Kit.Obj(i == 0 ? "main menu" : "review", b[i]).AddComponent<GUIText>();
			}
			b[2] = Kit.Anim(Kit.Obj("fade"), "fade out").gameObject;
			var last = Kit.Obj("last level").AddComponent<last_level>();
			last.mainmenu_button = b[0]; last.review_button = b[1]; last.fadeout = b[2];
			last.full_version = "https://store.example/full";
		});
		Engine.Step();
		return b;
	}

	[Fact]
	public void J17_game_completed_sizes_fonts_fades_and_its_buttons_review_and_go_to_main_menu()
	{
		Kit.Start();
		var b = LastLevel();
		Assert.Equal(64, GameObject.Find("full game features").guiText.fontSize);
		Assert.Equal(49, GameObject.Find("description").guiText.fontSize);
		Assert.Equal(42, b[0].transform.FindChild("main menu").guiText.fontSize);
		Engine.Run(0.6f);
		Assert.False(b[2].activeSelf);
		Kit.Press(b[1].guiTexture, TouchPhase.Began);
		Engine.Run(0.6f);
		Assert.Equal(new[] { "https://store.example/full" }, Engine.urls);
		Kit.Press(b[0].guiTexture, TouchPhase.Began);
		Engine.Step();
		Assert.True(b[0].animation.isPlaying);
		Engine.Run(0.6f);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void Escape_in_game_completed_goes_to_main_menu()
	{
		Kit.Start();
		LastLevel();
		Engine.KeyUp(KeyCode.Escape);
		Engine.Run(0.6f);
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}
}
