/*
 * Plays the loaded level1 through its gameplay objects and checks their effects. Covered are the
 * timer, stars, crashes, saved bests, checkpoints and respawn, rider death, water, bombs and the
 * end-of-level billboard with its Play Games score and achievement. Most tests load the level, add
 * extra objects through Build, then send trigger or collision messages by name with the rider's
 * head collider. They advance time with Step or Run before asserting. Finish is shared by the
 * billboard tests: it sets a known star count, timer and crash, and leaves the board shown.
 */
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.Android;
using UnityEngine;
using Xunit;
using static Kit;
using static UnityEngine.Engine;

public class LevelTests
{
	/// <summary>
	/// The collider of the object tagged "rider" is passed to triggers as the thing that entered
	/// them.
	/// </summary>
	static Collider Head() { return GameObject.FindGameObjectWithTag("rider").collider; }
	static timer Timer(Level l) { return l.timer.GetComponent<timer>(); }

	[Fact]
	public void Start_stars_crashes_and_end_run_the_timer_and_save_the_run()
	{
		Start();
		var l = Level.Load();
		GameObject star = null;
		ParticleSystem burst = null;
		Build(() =>
		{
			star = Obj("star");
			star.AddComponent<AudioSource>().clip = Clip("coin");
			star.AddComponent<star>().burst = (burst = Obj("burst").AddComponent<ParticleSystem>()).gameObject;
		});
		var crashes = l.crashes.GetComponent<TextMesh>();
		Step();
		Assert.Equal("0:00:000", l.timer.GetComponent<TextMesh>().text);
		Assert.Equal("", crashes.text);
		// Entering the start trigger starts the timer. After one second of Run, starttimer is
		// about 1 and the text reads 0:00 or 0:01 with three millisecond digits.
		l.start.SendMessage("OnTriggerEnter", Head());
		Run(1);
		Assert.Equal(1, Timer(l).starttimer, 3);
		Assert.Matches(@"^0:0[01]:\d{3}$", l.timer.GetComponent<TextMesh>().text);

		// The second trigger on the same star must not count again: stars_grabbed stays 1 and the
		// burst holds 4 particles.
		star.SendMessage("OnTriggerEnter");
		star.SendMessage("OnTriggerEnter");
		Assert.Equal(1, l.pls.stars_grabbed);
		Assert.Equal(4, burst.particleCount);
		Assert.True(star.audio.isPlaying);
		// About half a second later the star object is expected to be gone, so its truth test
		// reads false.
		Run(0.52f);
		Assert.False(star);

		// Cloning the bike counts one crash, shown as two digits, "01".
		l.spawner.clone_bike();
		Step();
		Assert.Equal("01", crashes.text);
		l.end.SendMessage("OnTriggerEnter", Head());
		Step();
		// Timer value and result total are read after the end trigger. The next checks show the
		// timer has stopped, and that the single crash adds close to 5 s to the total.
		float time = Timer(l).starttimer, total = l.pls.result_time_taken;
		Run(0.5f);
		Assert.Equal(time, Timer(l).starttimer);
		Assert.InRange(total, time + 4.97f, time + 5);
		// After Restart, only what was written to PlayerPrefs remains, and the saved values must
		// match the result.
		Restart();
		Assert.Equal(total, PlayerPrefs.GetFloat("level1 :time_taken"));
		Assert.Equal(1, PlayerPrefs.GetInt("level1 :stars_collected"));
		Assert.Equal(1, PlayerPrefs.GetInt("level1 :is_played"));
	}

	[Fact]
	public void A_slower_time_and_fewer_stars_keep_the_saved_best()
	{
		// A best of 3 s with 3 stars is stored. The run then takes about 3.5 s with no stars, so
		// it is worse on both counts and the stored values must stay.
		Start();
		PlayerPrefs.SetInt("level1 :is_played", 1);
		PlayerPrefs.SetInt("level1 :stars_collected", 3);
		PlayerPrefs.SetFloat("level1 :time_taken", 3);
		var l = Level.Load();
		l.start.SendMessage("OnTriggerEnter", Head());
		Run(3.5f);
		l.end.SendMessage("OnTriggerEnter", Head());
		Step();
		Assert.False(l.pls.best_time);
		Assert.Equal(3, PlayerPrefs.GetFloat("level1 :time_taken"));
		Assert.Equal(3, PlayerPrefs.GetInt("level1 :stars_collected"));
	}

	[Fact]
	public void Checkpoint_moves_the_respawn_and_its_button_respawns_rewinds_and_resets_the_level()
	{
		Start();
		var l = Level.Load();
		GameObject crate = null, lift = null, ramp = null, door = null, trigger = null;
		Build(() =>
		{
			(crate = Obj("crate")).AddComponent<Rigidbody>();
			crate.AddComponent<reset_on_checkpoint>();
			var ml = (lift = Obj("lift")).AddComponent<movelift>();
			ml.direction = Vector3.up; ml.distance = 10; ml.speed = 2;
			(ramp = Obj("ramp")).AddComponent<MeshRenderer>();
			ramp.AddComponent<Collider>();
			ramp.AddComponent<destroy_ramp>();
			door = Anim(Obj("door"), "open").gameObject;
			(trigger = Obj("door trigger")).AddComponent<play_anmimation_on_trigger>().actor = door;
		});
		Step();
		var old = GameObject.FindGameObjectWithTag("Player");
		// Crossing checkpoint cp1 moves the respawn point to (15, 0, 0), turns its line2 green
		// channel to 255 and plays the buzzer once.
		l.cp1.SendMessage("OnTriggerEnter", Head());
		l.start.SendMessage("OnTriggerEnter", Head());
		Assert.Equal(new Vector3(15, 0, 0), l.spawner.spawnposition);
		Assert.Equal(255, l.cp1.transform.FindChild("line2").GetComponent<LineRenderer>().endColor.g);
		Assert.Equal("buzzer", l.cp1.audio.oneShots.Single().clip.name);

		// The crate is only moved, so the later reset has just a position to restore: back to
		// zero.
		crate.transform.position = new Vector3(3, 0, 0); // moved, not rotated
		lift.SendMessage("OnTriggerEnter", l.Part("body").collider);
		ramp.SendMessage("OnTriggerExit");
		trigger.SendMessage("OnTriggerEnter");
		// The lift moves up at speed 2 for 2 s, which gives y = 4, short of its distance of 10.
		Run(2);
		Assert.Equal(new Vector3(0, 4, 0), lift.transform.position);
		Assert.False(ramp.collider.enabled || ramp.GetComponent<MeshRenderer>().enabled);
		Assert.Equal(1, door.animation["open"].speed);
		// A head hit on a rock kills the rider. That puts the checkpoint button into its
		// "checkpoint active" animation.
		Head().SendMessage("OnCollisionEnter", new Collision(Obj("rock")));
		Step();
		Assert.True(l.checkpointButton.animation.IsPlaying("checkpoint active"));

		// The tap replaces the player: the old one is destroyed and a new one appears at the
		// checkpoint. The next step must have rewound the timer, crate, lift, ramp and door, with
		// the door animation run backward at speed -100.
		Tap(l.checkpointButton);
		Assert.False(old);
		Assert.Equal(new Vector3(15, 0, 0), GameObject.FindGameObjectWithTag("Player").transform.position);
		Assert.Equal(1, l.pls.no_of_respawns);
		Step();
		Assert.InRange(Timer(l).starttimer, 0, 0.05f);
		Assert.Equal(Vector3.zero, crate.transform.position);
		Assert.InRange(lift.transform.position.y, 0, 0.05f);
		Assert.True(ramp.collider.enabled && ramp.GetComponent<MeshRenderer>().enabled);
		Assert.Equal(-100, door.animation["open"].speed);
		// After 0.2 s the reset flag is cleared and the button is idle. The door trigger must then
		// work again.
		Run(0.2f);
		Assert.False(l.checkpointButton.GetComponent<checkpoint_button_script>().reset_rigidbodies_on_button_press);
		Assert.True(l.checkpointButton.animation.IsPlaying("checkpoint idle"));
		trigger.SendMessage("OnTriggerEnter");
		Step();
		Assert.True(door.animation.isPlaying);
	}

	[Fact]
	public void With_no_checkpoint_crossed_the_button_reloads_the_level()
	{
		Start();
		var l = Level.Load();
		var stats = l.stats;
		// With no checkpoint crossed, the tap reloads level1: the old stats object is destroyed
		// and the respawn count starts at 0.
		Tap(l.checkpointButton);
		Assert.False(stats);
		Assert.Equal("level1", Application.loadedLevelName);
		Step();
		Assert.Equal(0, l.pls.no_of_respawns);
	}

	[Fact]
	public void A_head_hit_kills_the_rider_unless_listed_in_nocollision()
	{
		Start();
		var l = Level.Load();
		AudioSource crowd = null;
		var rd = Head().GetComponent<rider_death>();
		Build(() =>
		{
			var c = Obj("crowd");
			crowd = c.AddComponent<AudioSource>();
			var cr = c.AddComponent<crowd_reaction>();
			cr.rider = rd.gameObject; cr.crowd_sound = new[] { Clip("cheer") };
		});
		var bush = Obj("bush");
		// A bush listed in nocollision must not kill. The rock that follows must.
		rd.nocollision = new[] { bush };
		Head().SendMessage("OnCollisionEnter", new Collision(bush));
		Step();
		Assert.False(rd.iamdead);

		Head().SendMessage("OnCollisionEnter", new Collision(Obj("rock")));
		Assert.True(rd.iamdead);
		Assert.Equal("ouch", Head().audio.clip.name);
		Assert.True(Head().audio.isPlaying);
		// On death the rear wheel hinge gets a break force of 75 and every rider rigidbody is
		// unfrozen. The camera focus moves to the right hand.
		Assert.Equal(75, l.Part("rear_wheel").hingeJoint.breakForce);
		Assert.True(GameObject.FindGameObjectWithTag("Player").GetComponentsInChildren<Rigidbody>().All(r => r.constraints == RigidbodyConstraints.None));
		Assert.Same(l.Part("right hand").transform, l.mainCam.GetComponent<camera_focus>().FocusTarget);
		// By 0.1 s the left hand hinge and the spine springs are removed, the rear wheel hinge
		// stays, and the crowd reacts once.
		Run(0.1f);
		Assert.Null(l.Part("left hand").hingeJoint);
		Assert.Empty(l.Part("middle spine").GetComponents<SpringJoint>());
		Assert.NotNull(l.Part("rear_wheel").hingeJoint);
		Assert.Single(crowd.oneShots);
	}

	[Fact]
	public void Water_kills_on_entry_and_drags_bodies_inside()
	{
		Start();
		// Water with no rider in the scene must step without logging errors.
		Build(() => Obj("water").AddComponent<water_upthrust>());
		Step(); // no rider yet
		Assert.Empty(errors);
		var l = Level.Load();
		GameObject water = null;
		Build(() => (water = Obj("water")).AddComponent<water_upthrust>());
		Step();
		// Entering the water kills the rider. Staying inside sets a body's drag to 10.
		water.SendMessage("OnTriggerEnter", Head());
		water.SendMessage("OnTriggerStay", l.Part("body").collider);
		Assert.True(Head().GetComponent<rider_death>().iamdead);
		Assert.Equal(10, l.Part("body").rigidbody.drag);
	}

	[Fact]
	public void An_armed_bomb_explodes_once_per_spawn()
	{
		Start();
		var l = Level.Load();
		GameObject bomb = null, mesh = null;
		ParticleSystem ex = null;
		Build(() =>
		{
			bomb = Obj("bomb");
			bomb.transform.position = new Vector3(2, 0, 0);
			bomb.AddComponent<AudioSource>().clip = Clip("boom");
			var be = bomb.AddComponent<bomb_explosion>();
			ex = (be.explosion = Obj("explosion")).AddComponent<ParticleSystem>();
			(be.shockwave = Obj("shockwave")).AddComponent<ParticleSystem>();
			mesh = Obj("bomb mesh", bomb);
			mesh.SetActive(false);
		});
		// The first step arms the bomb by showing its mesh.
		Step();
		Assert.True(mesh.activeSelf);
		// An explosion emits 300 particles, plays the sound and kills the rider. On the next step
		// the body moves toward negative x, away from the bomb at x = 2, and the mesh hides.
		bomb.SendMessage("OnTriggerEnter");
		Assert.Equal(300, ex.particleCount);
		Assert.True(bomb.audio.isPlaying);
		Assert.True(Head().GetComponent<rider_death>().iamdead);
		Step();
		Assert.True(l.Part("body").rigidbody.velocity.x < 0);
		Assert.False(mesh.activeSelf);
		// A second trigger before a respawn must add no particles.
		bomb.SendMessage("OnTriggerEnter");
		Assert.Equal(300, ex.particleCount);

		// A respawn re-arms the bomb, so the next trigger brings the total to 600.
		l.spawner.clone_bike();
		Step();
		Assert.True(mesh.activeSelf);
		bomb.SendMessage("OnTriggerEnter");
		Assert.Equal(600, ex.particleCount);
	}

	/// <summary>
	/// Board holds handles to the billboard's buttons, texts and stars so that tests can inspect
	/// and tap them after Finish.
	/// </summary>
	class Board { public GameObject[] stars; public GameObject restart, menu, next, leaderboard, besttime, prompt; public TextMesh time, penalty, total, msg; }

	/// <summary>Plays level1 to its end with the board: stars grabbed, 65.5 s on the timer and one crash.</summary>
	static Board Finish(int stars, bool signedIn)
	{
		Start();
		// The sign-in flag and the authentication are set before the level loads so the billboard
		// sees them when the run ends.
		PlayerPrefs.SetInt("authenticated", signedIn ? 1 : 0);
		PlayGamesPlatform.Activate();
		if (signedIn) Social.localUser.Authenticate(ok => { });
		var l = Level.Load();
		var b = new Board();
		Build(() =>
		{
			// Placed so that the camera's move toward the board ends where it already is.
			var go = Obj("billboard");
			go.transform.position = new Vector3(2, -8, 8);
			for (int i = 0; i < 3; i++) go.AddComponent<AudioSource>();
			var bb = go.AddComponent<billboard>();
			TextMesh Text(string n) { return Obj(n).AddComponent<TextMesh>(); }
			bb.time_val = (b.time = Text("time")).gameObject; bb.timepenalty_val = (b.penalty = Text("penalty")).gameObject;
			bb.totaltime_val = (b.total = Text("total")).gameObject;
			bb.cam = l.guiCam;
			bb.buttons = Anim(Obj("buttons"), "buttons in").gameObject;
			b.restart = bb.restart_button = Button("restart", bb.buttons, -4, -3);
			b.menu = bb.mainmenu_button = Button("main menu", bb.buttons, 0, -3);
			b.next = bb.nextlevel_button = Button("next level", bb.buttons, 4, -3);
			b.leaderboard = bb.leaderboard_button = Button("leaderboard", bb.buttons, 4, 3);
			bb.mansound = new[] { Clip("crowd") };
			bb.stars = b.stars = Enumerable.Range(0, 3).Select(i => Anim(Obj("star" + i), "shine").gameObject).ToArray();
			(bb.besttime = b.besttime = Anim(Obj("best time"), "burst").gameObject).SetActive(false);
			b.prompt = bb.prompt_user = Obj("prompt");
			Anim(Obj("dark bk", b.prompt), "prompt bk", "popup bk fadeout").gameObject.AddComponent<GUITexture>();
			Anim(Obj("text", b.prompt), "prompt flyin", "popup flyout").gameObject.AddComponent<GUIText>();
			bb.popupmsg = (b.msg = Text("message")).gameObject;
			b.msg.transform.SetParent(Anim(Obj("popup"), "popup msg").transform, false);
			bb.leaderboard_ID = "lb_level1";
			l.stats.AddComponent<achievements_handler>().achievement_id = "ach_level1";
			foreach (var s in b.stars) s.SetActive(false);
		});
		// Stars and the 65.5 s timer are set directly. The clone adds the one crash behind the 5 s
		// penalty.
		l.pls.stars_grabbed = stars;
		Timer(l).starttimer = 65.5f;
		l.spawner.clone_bike();
		l.end.SendMessage("OnTriggerEnter", Head());
		// By 2.1 s the level background must be gone. The extra second lets the board's first
		// animations run.
		Run(2.1f);
		Assert.False(GameObject.Find("level background"));
		Run(1);
		return b;
	}

	/// <summary>
	/// The active platform's client is cast to AndroidClient to read the scores, achievements and
	/// shown UIs it recorded.
	/// </summary>
	static AndroidClient Client() { return (AndroidClient)((PlayGamesPlatform)Social.Active).client; }

	[Fact]
	public void The_board_shows_times_and_stars_submits_the_score_and_its_buttons_work()
	{
		var b = Finish(3, true);
		// Traced: 65.5 s shows as 1:05:50, one crash as 5.00, and the total 70.5 s as 1:10:50. The
		// submitted score 70500 is the total in milliseconds.
		Assert.Equal(new[] { "1:05:50", "5.00", "1:10:50" }, new[] { b.time.text, b.penalty.text, b.total.text });
		Assert.Equal("SCORE SUBMITTED", b.msg.text);
		Assert.Equal(70500, Client().scores["lb_level1"]);
		// Stars light one at a time: only the first is on at first, and all three plus the
		// best-time burst and buttons are on 1.5 s later.
		Assert.Equal(new[] { true, false, false }, b.stars.Select(s => s.activeSelf));
		Run(1.5f);
		Assert.True(b.stars.All(s => s.activeSelf) && b.besttime.activeSelf && b.restart.activeInHierarchy);
		Assert.False(b.msg.transform.parent.animation.isPlaying);
		Assert.Equal(new[] { "ach_level1" }, Client().achievements);
		Tap(b.leaderboard);
		Step();
		Assert.Equal("leaderboard lb_level1: 70500", Client().shown.Last());
		Tap(b.next);
		Step();
		Assert.Equal("level2", Application.loadedLevelName);
	}

	[Fact]
	public void Two_stars_say_why_no_score_was_sent_and_next_level_prompts_to_play_again()
	{
		var b = Finish(2, true);
		// With two stars no score is sent. The next level button then shows the prompt instead of
		// loading.
		Assert.Equal("NEED ATLEAST 3 STARS TO SUBMIT SCORE", b.msg.text);
		Assert.Empty(Client().scores);
		Run(1);
		Tap(b.next);
		Step();
		Assert.True(b.prompt.activeSelf);
		Tap(b.menu);
		Step();
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void Not_signed_in_the_board_asks_to_log_in_and_restart_reloads()
	{
		var b = Finish(3, false);
		// Without sign-in the board asks to log in. Restart reloads level1, destroying the old
		// button.
		Assert.Equal("LOGIN TO USE LEADERBOARDS", b.msg.text);
		Run(1.5f);
		Tap(b.restart);
		Step();
		Assert.False(b.restart);
		Assert.Equal("level1", Application.loadedLevelName);
	}
}
