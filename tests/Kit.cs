using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Kit;

// The engine stand-in is one process-wide engine, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds what a scene would hold and plays the host's part: input, frames, restarts.</summary>
static class Kit
{
	public const int GuiLayer = 5;
	static string prefs;

	/// <summary>A first start of the game with its own preferences file and the build list.</summary>
	public static void Start()
	{
		prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Restart();
	}

	/// <summary>The game starts again: every object gone, the saved preferences read back.</summary>
	public static void Restart()
	{
		Engine.Reset(prefs);
		Engine.Scenes("splash", "mainmenu", "level1", "level2", "level3", "game completed");
	}

	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>An Animation holding a clip of 0.5 s for each name; the first is the default clip.</summary>
	public static Animation Anim(GameObject go, params string[] clips)
	{
		var a = go.animation ?? go.AddComponent<Animation>();
		foreach (var c in clips) a.AddClip(new AnimationClip(c, 0.5f), c);
		return a;
	}

	public static AudioClip Clip(string name) { return new AudioClip(name, 1); }

	/// <summary>A camera at the origin looking along z, whose ontouchdown casts touches at the GUI layer.</summary>
	public static ontouchdown Cam(string name, string tag = "MainCamera", GameObject parent = null)
	{
		var go = Obj(name, parent, tag);
		go.AddComponent<Camera>();
		var otd = go.AddComponent<ontouchdown>();
		otd.guilayer = 1 << GuiLayer;
		return otd;
	}

	/// <summary>A button on the GUI layer at (x, y), ten units in front of the camera.</summary>
	public static GameObject Button(string name, GameObject parent, float x, float y, params string[] clips)
	{
		var go = Obj(name, parent);
		go.layer = GuiLayer;
		go.AddComponent<Collider>();
		go.transform.position = new Vector3(x, y, 10);
		Anim(go, clips);
		return go;
	}

	/// <summary>One frame with a touch that begins on the button, seen through the camera at the origin.</summary>
	public static void Tap(GameObject button)
	{
		Vector3 p = button.transform.position;
		float halfw = 5f * Screen.width / Screen.height;
		Engine.Touch(TouchPhase.Began, new Vector2((p.x / halfw + 1) / 2 * Screen.width, (p.y / 5 + 1) / 2 * Screen.height));
		Engine.Step();
	}

	/// <summary>A touch of this phase on the middle of a GUI texture, for the next frame.</summary>
	public static void Press(GUITexture t, TouchPhase phase)
	{
		Rect r = t.pixelInset;
		Engine.Touch(phase, new Vector2(t.transform.position.x * Screen.width + r.x + r.width / 2, t.transform.position.y * Screen.height + r.y + r.height / 2));
	}
}

/// <summary>What a level scene holds, as the scripts look it up.</summary>
class Level
{
	public GameObject guiCam, checkpointButton, timer, crashes, background, stats, start, end, cp1, cp2, mainCam, spawn, ground, bike, controls;
	public player_level_stats pls;
	public instantiate_bike spawner;
	/// <summary>A part of the bike now riding (the latest clone).</summary>
	public GameObject Part(string name) { return GameObject.FindGameObjectWithTag("Player").transform.FindChild(name).gameObject; }
	public GUITexture Control(string name) { return GameObject.Find(name).guiTexture; }

	/// <summary>Registers the level scene under this name and loads it; the spawn clones the bike prefab at (0, 1, 0).</summary>
	public static Level Load(string scene = "level1")
	{
		var l = new Level();
		Engine.Scene(scene, () => l.Build());
		Engine.Load(scene);
		Engine.Step();
		return l;
	}

	void Build()
	{
		controls = Engine.Prefab(() =>
		{
			var gc = Obj("gui controller", null, "gui controller");
			var o = gc.AddComponent<optimize_buttons_multires>();
			GUITexture Tex(string n) { var t = Obj(n, gc).AddComponent<GUITexture>(); Anim(t.gameObject, "button down", "button up"); return t; }
			o.gas = Tex("gas"); o.brake = Tex("brake"); o.jump = Tex("jump"); o.jumpr = Tex("jumpr"); o.left = Tex("left"); o.right = Tex("right");
			return gc;
		});
		bike = Engine.Prefab(Bike);
		guiCam = Cam("gui camera", "Untagged").gameObject;
		var hud = Obj("hud", guiCam);
		checkpointButton = Button("checkpoint", hud, 0, 0, "checkpoint active", "checkpoint idle");
		checkpointButton.AddComponent<checkpoint_button_script>().guicamera = guiCam;
		timer = Obj("timer", hud);
		timer.AddComponent<TextMesh>();
		timer.AddComponent<timer>().cp_button = checkpointButton;
		crashes = Obj("crashes", hud);
		crashes.AddComponent<TextMesh>();
		crashes.AddComponent<no_of_crashes>();
		background = Obj("level background");
		background.AddComponent<GUITexture>();
		background.AddComponent<level_background>();
		Obj("controls").AddComponent<instanciate_controls>().accelerometer_controls = controls;
		stats = Obj("stats", null, "stats");
		pls = stats.AddComponent<player_level_stats>();
		end = Obj("level_end", null, "level_end");
		end.AddComponent<level_end>();
		start = Obj("start", null, "level_start");
		start.AddComponent<level_begin>();
		var c1 = (cp1 = Checkpoint("checkpoint1", 20)).AddComponent<checkpoint1>();
		c1.linerender_gameobject = Lines(cp1); c1.buzzer = Clip("buzzer");
		var c2 = (cp2 = Checkpoint("checkpoint2", 40)).AddComponent<checkpoint2>();
		c2.linerender_gameobject = Lines(cp2); c2.buzzer = Clip("buzzer");
		mainCam = Obj("Main Camera", null, "MainCamera");
		mainCam.AddComponent<Camera>();
		mainCam.AddComponent<camera_focus>();
		spawn = Obj("spawn", null, "spawn");
		spawn.transform.position = new Vector3(0, 1, 0);
		spawner = spawn.AddComponent<instantiate_bike>();
		spawner.bike = bike.transform;
		ground = Obj("ground", null, "floor");
		ground.AddComponent<Collider>().size = new Vector3(200, 1, 20);
		ground.transform.position = new Vector3(0, -0.5f, 0);
	}

	static GameObject Checkpoint(string name, float x)
	{
		var cp = Obj(name, null, name);
		cp.transform.position = new Vector3(x, 0, 0);
		cp.AddComponent<AudioSource>();
		return cp;
	}

	static GameObject[] Lines(GameObject cp)
	{
		var lines = new GameObject[3];
		for (int i = 0; i < 3; i++) (lines[i] = Obj("line" + i, cp)).AddComponent<LineRenderer>();
		return lines;
	}

	/// <summary>The bike prefab: body, wheels, spine with three springs, lights, smoke, ray probe, and the rider.</summary>
	static GameObject Bike()
	{
		var root = Obj("dirtbike", null, "Player");
		GameObject Part(string n, string tag = null) { var p = Obj(n, root, tag); p.AddComponent<Rigidbody>(); p.AddComponent<Collider>(); return p; }
		GameObject Hinged(string n) { var p = Part(n); p.AddComponent<HingeJoint>(); return p; }
		var body = Part("body", "bike");
		var spine = Part("middle spine");
		for (int i = 0; i < 3; i++) spine.AddComponent<SpringJoint>();
		var bet = root.AddComponent<bike_engine_touch>();
		bet.bike = body; bet.rearwheel = Hinged("rear_wheel"); bet.frontwheel = Hinged("front_wheel"); bet.middlespine = spine;
		bet.frontsuspension = Part("front suspension");
		(bet.exhaust_smoke = Obj("exhaust", root)).AddComponent<ParticleSystem>();
		(bet.rearlight = Obj("rear light", root)).AddComponent<Light>();
		bet.raycast = Obj("probe", root);
		bet.raycast.transform.localPosition = new Vector3(0, -0.5f, 0);
		bet.headlight = Obj("head light", root); bet.taillight = Obj("tail light", root);
		bet.shadow = Obj("shadow", root);
		var blob = bet.shadow.AddComponent<blob_shadow>();
		blob.bike = body; blob.fixpos = new Vector3(0, -1, 0);
		var head = Part("head", "rider");
		head.AddComponent<AudioSource>();
		var rd = head.AddComponent<rider_death>();
		rd.lefthand = Hinged("left hand"); rd.righthand = Hinged("right hand"); rd.leftfoot = Hinged("left foot"); rd.rightfoot = Hinged("right foot");
		rd.middlespine = spine; rd.bike = root; rd.bike_chasis = body; rd.rearwheel = bet.rearwheel; rd.frontwheel = bet.frontwheel;
		rd.ouch = new[] { Clip("ouch") }; rd.nocollision = new GameObject[0];
		return root;
	}
}
