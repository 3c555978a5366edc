using System;
using System.IO;
using UnityEngine;
using Xunit;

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
