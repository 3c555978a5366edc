/*
 * Exercises a motorbike ride scene end to end: touch, tilt and axis input, spawning, camera
 * follow, sounds, particle effects, ramps and HUD layout. Each test calls Start() first, sets any
 * PlayerPrefs before Build or Level.Load so the scene reads them, and then advances time with
 * Step, Run or Hold before asserting on physics and component state. Level gives named access to
 * scene parts and controls, and Springs reads the three spring joints whose strengths carry lean
 * and jump. Touch input is fed through Press on a control and one Step per frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Kit;
using static UnityEngine.Engine;

public class RideTests
{
	/// <summary>
	/// Presses the control as held once per 0.02 s of simulated time, stepping after each press.
	/// Hold(t, 0.02f) runs exactly one press and step, Hold(t, 0.04f) runs two, and Hold(t, 0.2f)
	/// runs about ten.
	/// </summary>
	static void Hold(GUITexture t, float seconds)
	{
		for (float s = 0; s < seconds; s += 0.02f) { Press(t, TouchPhase.Stationary); Step(); }
	}

	/// <summary>
	/// Returns every SpringJoint on the middle spine in component order. The tests treat joints 0
	/// and 1 as the two lean springs and joint 2 as the jump spring.
	/// </summary>
	static SpringJoint[] Springs(Level l) { return l.Part("middle spine").GetComponents<SpringJoint>(); }

	[Fact]
	public void Touch_controls_lay_out_and_drive_brake_lean_and_jump()
	{
		Start();
		// Both preferences are set before Build and Load, so the scene starts with touch controls
		// and graphics level 0, which leaves the head light, tail light and shadow inactive.
		PlayerPrefs.SetString("control_type", "touch");
		PlayerPrefs.SetInt("graphics_level", 0);
		Build(() => Obj("graphics level").AddComponent<graphics_level>());
		var l = Level.Load();
		Assert.Equal(new Rect(675, 15, 100, 96), l.Control("gas").pixelInset);
		Assert.Equal(new Rect(150, 15, 100, 96), l.Control("right").pixelInset);
		Assert.Equal(new Rect(25, 126, 100, 96), l.Control("jump").pixelInset);
		Assert.False(l.Part("head light").activeSelf || l.Part("tail light").activeSelf || l.Part("shadow").activeSelf);

		var bet = GameObject.FindGameObjectWithTag("Player").GetComponent<bike_engine_touch>();
		Rigidbody rear = l.Part("rear_wheel").rigidbody, body = l.Part("body").rigidbody;
		// About 0.2 s of gas brings smoothtorque to 15 and spins the rear wheel negatively about
		// z.
		Hold(l.Control("gas"), 0.2f);
		Assert.Equal(15, bet.smoothtorque);
		Assert.True(rear.angularVelocity.z < 0);
		Assert.True(body.velocity.y < 0);
		// A single braking frame is enough to zero the rear wheel's spin, freeze its z rotation
		// and raise the rear light to 3.
		Hold(l.Control("brake"), 0.02f);
		Assert.Equal(Vector3.zero, rear.angularVelocity);
		Assert.True((rear.constraints & RigidbodyConstraints.FreezeRotationZ) != 0);
		Assert.Equal(3, l.Part("rear light").light.intensity);
		// Leaning left sets the first spring to 200 and clears the second, which turns the body
		// positively about z. Leaning right mirrors this with 300 on the second spring.
		Hold(l.Control("left"), 0.04f);
		Assert.Equal(new[] { 200f, 0f }, Springs(l).Take(2).Select(s => s.spring));
		Assert.True(body.angularVelocity.z > 0);
		Hold(l.Control("right"), 0.02f);
		Assert.Equal(new[] { 0f, 300f }, Springs(l).Take(2).Select(s => s.spring));
		// A jump press sets the third spring to 500. After 0.2 s the jump sound flag is set and
		// the spring is back to 0.
		Hold(l.Control("jump"), 0.02f);
		Assert.Equal(500, Springs(l)[2].spring);
		Run(0.2f);
		Assert.True(bet.makejumpsound);
		Assert.Equal(0, Springs(l)[2].spring);
	}

	[Fact]
	public void Tilt_leans_by_the_accelerometer_and_graphics_pick_the_lights()
	{
		Start();
		// No control type is set here, so leaning comes from the accelerometer. Graphics level 1
		// turns on the head light and shadow but keeps the tail light off.
		PlayerPrefs.SetInt("graphics_level", 1);
		Build(() => Obj("graphics level").AddComponent<graphics_level>());
		var l = Level.Load();
		Assert.True(l.Part("head light").activeSelf && l.Part("shadow").activeSelf);
		Assert.False(l.Part("tail light").activeSelf);
		// A tilt of 0.2 on x gives springs of 50 and 300, so the body turns negatively about z,
		// the opposite way to the touch "left" case.
		Tilt(new Vector3(0.2f, 0, 0));
		Run(0.04f);
		Assert.Equal(new[] { 50f, 300f }, Springs(l).Take(2).Select(s => s.spring));
		Assert.True(l.Part("body").rigidbody.angularVelocity.z < 0);
	}

	[Fact]
	public void A_held_jump_fires_once_and_not_again_before_the_interval()
	{
		Start();
		var l = Level.Load();
		var bet = GameObject.FindGameObjectWithTag("Player").GetComponent<bike_engine_touch>();
		var jump = l.Control("jump");
		// The first held jump fires. The flag is then cleared by hand so a second firing can be
		// detected.
		Hold(jump, 0.2f);
		Assert.True(bet.makejumpsound);
		bet.makejumpsound = false;
		// Releasing and pressing again roughly 0.62 s after the first press still does not fire,
		// so holding or re-pressing cannot bypass the interval. After a further 0.3 s idle, the
		// next press does fire.
		Hold(jump, 0.4f);
		Press(jump, TouchPhase.Ended);
		Step();
		Hold(jump, 0.2f);
		Assert.False(bet.makejumpsound);
		Press(jump, TouchPhase.Ended);
		Run(0.3f);
		Hold(jump, 0.2f);
		Assert.True(bet.makejumpsound);
	}

	[Fact]
	public void Controls_stop_once_all_three_spring_joints_are_gone()
	{
		Start();
		var l = Level.Load();
		// A break force of 0 makes every joint break on the next physics step, leaving none. With
		// no joints left, gas no longer moves the rear wheel.
		foreach (var s in Springs(l)) s.breakForce = 0;
		Step();
		Assert.Empty(Springs(l));
		Hold(l.Control("gas"), 0.1f);
		Assert.Equal(Vector3.zero, l.Part("rear_wheel").rigidbody.angularVelocity);
	}

	[Fact]
	public void Axes_drive_brake_lean_and_jump_only_when_grounded()
	{
		Start();
		bike_engine be = null;
		GameObject ground = null;
		// Builds a bare bike_engine with no touch layer. It has three rigid bodies, a spine with
		// three springs, smoke, a rear light, a ground probe, and a ground collider one unit below
		// the origin for the probe to find.
		Build(() =>
		{
			var root = Obj("bike");
			be = root.AddComponent<bike_engine>();
			be.bike = Obj("body", root); be.rearwheel = Obj("rear", root); be.frontwheel = Obj("front", root);
			foreach (var p in new[] { be.bike, be.rearwheel, be.frontwheel }) p.AddComponent<Rigidbody>();
			be.middlespine = Obj("spine", root);
			for (int i = 0; i < 3; i++) be.middlespine.AddComponent<SpringJoint>();
			(be.exhaust_smoke = Obj("smoke", root)).AddComponent<ParticleSystem>();
			(be.rearlight = Obj("light", root)).AddComponent<Light>();
			be.jumpraycast = Obj("probe", root);
			ground = Obj("ground");
			ground.AddComponent<Collider>();
			ground.transform.position = new Vector3(0, -1, 0);
		});
		var springs = be.middlespine.GetComponents<SpringJoint>();
		Rigidbody rear = be.rearwheel.rigidbody;
		// Full Horizontal for two frames gives the rear wheel a z spin of -50. Negative Horizontal
		// then acts as the brake, zeroing the spin and setting the light to 3.
		Axis("Horizontal", 1);
		Run(0.04f);
		Assert.Equal(-50, rear.angularVelocity.z, 3);
		Axis("Horizontal", -1);
		Step();
		Assert.Equal(Vector3.zero, rear.angularVelocity);
		Assert.Equal(3, be.rearlight.light.intensity);
		// Horizontal2 leans, clearing springs[0] one way and springs[1] the other.
		Axis("Horizontal2", 1);
		Step();
		Assert.Equal(0, springs[0].spring);
		Axis("Horizontal2", -1);
		Step();
		Assert.Equal(0, springs[1].spring);

		ButtonDown("Jump");
		Step(0.01f); // a frame with no physics step: the press waits for the next one
		Step(0.01f);
		Assert.Equal(500, springs[2].spring);
		// Once the jump completes, the rear wheel has an upward velocity of 200 and the sound flag
		// is set.
		Run(0.2f);
		Assert.True(be.makejumpsound);
		Assert.Equal(200, rear.velocity.y, 3);

		// With the ground disabled the probe finds nothing, so a jump press leaves the third
		// spring at 0 and the rear velocity unchanged at 200.
		ground.SetActive(false);
		Run(1);
		ButtonDown("Jump");
		Run(0.2f);
		Assert.Equal(0, springs[2].spring);
		Assert.Equal(200, rear.velocity.y, 3);
	}

	[Fact]
	public void Spawn_clones_the_bike_the_camera_follows_its_body_and_the_shadow_keeps_its_offset()
	{
		Start();
		var l = Level.Load();
		var clone = GameObject.FindGameObjectWithTag("Player");
		// The Player-tagged object is a spawned copy rather than the level's own bike. It sits at
		// (0,1,0), turned 180° about y, with the respawn count still 0.
		Assert.NotSame(l.bike, clone);
		Assert.Equal(new Vector3(0, 1, 0), clone.transform.position);
		Assert.Equal(Quaternion.Euler(0, 180, 0), clone.transform.rotation);
		Assert.Equal(0, l.pls.no_of_respawns);
		var cf = l.mainCam.GetComponent<camera_focus>();
		var body = l.Part("body");
		Assert.Same(body.transform, cf.FocusTarget);
		// Making the body kinematic lets the test impose a steady speed of 20. After 1 s the
		// camera's z offset is -20 and its position z is below -19, while the shadow keeps exactly
		// one unit below the body.
		body.rigidbody.isKinematic = true;
		body.rigidbody.velocity = new Vector3(20, 0, 0);
		Run(1);
		Assert.Equal(-20, cf.offsetpos.z);
		Assert.True(l.mainCam.transform.position.z < -19);
		Assert.Equal(body.transform.position + new Vector3(0, -1, 0), l.Part("shadow").transform.position);
	}

	[Fact]
	public void Dynamic_camera_looks_at_its_target()
	{
		Start();
		// Camera mode 1 must be stored before Load. A dot product above 0.9999 means the camera's
		// forward direction is within about 0.81° of the direction to the body.
		PlayerPrefs.SetInt("camera_mode", 1);
		var l = Level.Load();
		Run(0.1f);
		Vector3 cam = l.mainCam.transform.position, toBody = (l.Part("body").transform.position - cam).normalized;
		Assert.True(Vector3.Dot(l.mainCam.transform.forward, toBody) > 0.9999f);
	}

	[Fact]
	public void Engine_screech_jump_hit_and_dirt_sounds_and_effects()
	{
		Start();
		var l = Level.Load();
		AudioSource[] engine = null;
		AudioSource tires = null, jumps = null;
		ParticleEmitter sparks = null;
		ParticleSystem dirt = null;
		Rigidbody rear = l.Part("rear_wheel").rigidbody, body = l.Part("body").rigidbody;
		Build(() =>
		{
			var snd = Obj("engine sound");
			engine = Enumerable.Range(0, 4).Select(i => snd.AddComponent<AudioSource>()).ToArray();
			snd.AddComponent<bike_sounds>().rearwheel = rear.gameObject;
			var t = Obj("tires");
			tires = t.AddComponent<AudioSource>();
			var ts = t.AddComponent<tire_sound>();
			ts.bike = body.gameObject; ts.tirescreech_sound = new[] { Clip("screech") };
			var j = Obj("jumps");
			jumps = j.AddComponent<AudioSource>();
			var js = j.AddComponent<jump_sound>();
			js.player = GameObject.FindGameObjectWithTag("Player"); js.jump = new[] { Clip("jump") };
			body.gameObject.AddComponent<AudioSource>();
			var hit = body.gameObject.AddComponent<bike_hit_sound>();
			hit.metal = new[] { Clip("metal") };
			sparks = (hit.metalspark = Obj("sparks")).AddComponent<ParticleEmitter>();
			var td = rear.gameObject.AddComponent<tire_dirt>();
			dirt = (td.tyre_dirt = Obj("dirt")).AddComponent<ParticleSystem>();
		});
		// Both bodies are kinematic so the spins set below stay fixed while each frame is checked.
		rear.isKinematic = body.isKinematic = true;
		// Each pair gives a rear spin and the expected engine band. A spin of -30 enables only
		// source 1, -60 only source 2 and -15 only source 0, and after the -15 case source 0 has
		// pitch 1.5.
		foreach (var (spin, band) in new[] { (-30f, 1), (-60f, 2), (-15f, 0) })
		{
			rear.angularVelocity = new Vector3(0, 0, spin);
			Step();
			Assert.Equal(new[] { band == 0, band == 1, band == 2 }, engine.Take(3).Select(a => a.enabled));
		}
		Assert.Equal(1.5f, engine[0].pitch);
		// At near-zero spin, a gas press in its Began phase plays one one-shot on the fourth
		// engine source.
		rear.angularVelocity = new Vector3(0, 0, -2);
		Press(l.Control("gas"), TouchPhase.Began);
		Step();
		Assert.Single(engine[3].oneShots);

		// After a collision, a drop in body speed from 10 to 9.65 within one frame triggers the
		// screech clip.
		tires.SendMessage("OnCollisionEnter");
		body.velocity = new Vector3(10, 0, 0);
		Step();
		body.velocity = new Vector3(9.65f, 0, 0);
		Step();
		Assert.Equal("screech", tires.oneShots.Single().clip.name);

		Hold(l.Control("jump"), 0.02f);
		Run(0.3f);
		Assert.Single(jumps.oneShots);

		// A collision with an object tagged "prop" plays the metal clip and starts sparks. The
		// sparks have stopped once 0.52 s have passed.
		var rock = Obj("rock", null, "prop");
		body.SendMessage("OnCollisionEnter", new Collision(rock));
		Assert.Equal("metal", body.audio.oneShots.Single().clip.name);
		Assert.True(sparks.emit);
		Run(0.52f);
		Assert.False(sparks.emit);

		// While the rear wheel stays in contact with the ground and spins at -30, dirt emits at a
		// rate of 30. Leaving contact stops the emission.
		rear.angularVelocity = new Vector3(0, 0, -30);
		rear.SendMessage("OnCollisionStay", new Collision(l.ground));
		Step();
		Assert.True(dirt.enableEmission);
		Assert.Equal(30, dirt.emissionRate, 3);
		rear.SendMessage("OnCollisionExit");
		Step();
		Assert.False(dirt.enableEmission);
	}

	[Fact]
	public void Ramps_move_turn_and_launch_force_zones_push_triggers_release_and_terrain_gets_its_material()
	{
		Start();
		var l = Level.Load();
		GameObject ramp = null, turner = null, launcher = null, zone = null, release = null, actor = null;
		Terrain terrain = null;
		var dirt = new PhysicMaterial("dirt");
		Build(() =>
		{
			// Creates a kinematic rigid body at the given x, so scripts move it directly instead
			// of physics.
			GameObject Body(string n, float x) { var g = Obj(n); g.transform.position = new Vector3(x, 0, 0); g.AddComponent<Rigidbody>().isKinematic = true; return g; }
			var mr = (ramp = Body("ramp", 10)).AddComponent<moveramp>();
			mr.speed = new Vector3(2, 0, 0); mr.distance = new Vector3(5, 0, 0);
			(turner = Body("turner", 0)).AddComponent<rotate_ramp>();
			Anim(launcher = Obj("jump ramp"), "launch").gameObject.AddComponent<jump_ramp>().jump_force = 10;
			(zone = Obj("force zone")).AddComponent<force_trigger>().force = 50;
			actor = Body("crate", 0);
			(release = Obj("release")).AddComponent<move_rigidbody_on_trigger>().actor = actor;
			var t = Obj("terrain");
			terrain = t.AddComponent<Terrain>();
			t.AddComponent<assign_physics>().physicsmaterial = dirt;
		});
		// The first step assigns the dirt material to the terrain. Each later step turns the
		// turner by 2° about z, which the next assertion checks.
		Step();
		Assert.Same(dirt, terrain.terrainData.physicMaterial);
		Quaternion turned = turner.transform.rotation;
		Step();
		Assert.Equal(turned * Quaternion.Euler(0, 0, 2), turner.transform.rotation);
		Rigidbody body = l.Part("body").rigidbody;

		// The ramp starts at x 10 with speed 2 and distance 5. After 1 s it is between 10.5 and
		// 12, and after 5 more seconds it has stopped at about 15.
		ramp.SendMessage("OnTriggerEnter");
		Run(1);
		Assert.InRange(ramp.transform.position.x, 10.5f, 12);
		Run(5);
		Assert.InRange(ramp.transform.position.x, 15, 15.05f);

		var wheel = l.Part("rear_wheel").collider;
		// The first wheel entry plays the launch animation and sets the body's z velocity to 10. A
		// second entry 0.1 s later adds nothing. One about 0.6 s after the first adds another 10,
		// for a total of 20.
		launcher.SendMessage("OnTriggerEnter", wheel);
		Run(0.1f);
		Assert.True(launcher.animation.isPlaying);
		Assert.Equal(10, body.velocity.z, 3);
		launcher.SendMessage("OnTriggerEnter", wheel);
		Run(0.1f);
		Assert.Equal(10, body.velocity.z, 3);
		Run(0.4f);
		launcher.SendMessage("OnTriggerEnter", wheel);
		Run(0.1f);
		Assert.Equal(20, body.velocity.z, 3);

		float vy = body.velocity.y;
		// Staying in the force zone with force 50 raises the body's y velocity by exactly 1 in one
		// step.
		zone.SendMessage("OnTriggerEnter");
		zone.SendMessage("OnTriggerStay", wheel);
		Step();
		Assert.Equal(vy + 1, body.velocity.y, 3);

		// A wheel entering the release trigger makes the actor's rigid body non-kinematic at once,
		// without a Step.
		release.SendMessage("OnTriggerEnter", wheel);
		Assert.False(actor.rigidbody.isKinematic);
	}

	[Fact]
	public void Explosion_fire_hose_and_smoke_effects()
	{
		Start();
		GameObject near = null, far = null, fire = null, hose = null, smoke = null;
		ParticleSystem flames = null;
		Build(() =>
		{
			var ex = Obj("explosion");
			ex.AddComponent<ParticleSystemMultiplier>().multiplier = 2;
			ex.AddComponent<ExplosionPhysicsForce>();
			flames = Obj("flames", ex).AddComponent<ParticleSystem>();
			GameObject Crate(string n, float x) { var g = Obj(n); g.transform.position = new Vector3(x, 0, 0); g.AddComponent<Rigidbody>(); g.AddComponent<Collider>(); return g; }
			near = Crate("near", 5);
			Obj("lid", near).AddComponent<Collider>();
			far = Crate("far", 30);
			fire = Obj("fire");
			fire.AddComponent<ExtinguishableParticleSystem>();
			Obj("flame", fire).AddComponent<ParticleSystem>();
			var light = Obj("fire light", fire);
			light.AddComponent<Light>();
			light.AddComponent<FireLight>();
			hose = Obj("hose");
			hose.AddComponent<ParticleSystem>();
			hose.AddComponent<WaterHoseParticles>().force = 2;
			smoke = Obj("smoke");
			smoke.AddComponent<AudioSource>();
			smoke.AddComponent<SmokeParticles>().extinguishSounds = new[] { Clip("hiss"), Clip("fizz") };
		});
		// With multiplier 2, the first step sets the flames to size 2, speed 10 and lifetime 7.5.
		// The explosion force only reaches the near crate on the second step, giving it a speed of
		// 6, while the crate at x 30 stays still.
		Step();
		Assert.Equal(new[] { 2f, 10f, 7.5f }, new[] { flames.startSize, flames.startSpeed, flames.startLifetime });
		Assert.Equal(Vector3.zero, near.rigidbody.velocity);
		Step();
		Assert.Equal(6, near.rigidbody.velocity.magnitude, 3);
		Assert.Equal(Vector3.zero, far.rigidbody.velocity);

		var light = fire.transform.FindChild("fire light");
		// Samples five frames. The light must flicker, keep its intensity within 0 to 2, and keep
		// its local position within 0.87 of (0,1,0).
		var seen = Enumerable.Range(0, 5).Select(i => { Step(); return light.light.intensity; }).ToList();
		Assert.True(seen.Distinct().Count() > 1 && seen.All(v => v >= 0 && v <= 2));
		Assert.True(Vector3.Distance(light.localPosition, Vector3.up) <= 0.87f);

		Vector3 v0 = near.rigidbody.velocity;
		// A collision event with velocity (0,0,3) and hose force 2 adds (0,0,6) to the near crate.
		// The same hit stops the fire's flame emission and turns off its light.
		hose.particleSystem.SetCollisionEvents(fire, new ParticleSystem.CollisionEvent(near.collider, new Vector3(0, 0, 3)));
		hose.SendMessage("OnParticleCollision", fire);
		Assert.Equal(v0 + new Vector3(0, 0, 6), near.rigidbody.velocity);
		Assert.False(fire.transform.FindChild("flame").particleSystem.enableEmission);
		Assert.False(light.light.enabled);

		// The smoke picks one of its two clips and starts playing it.
		Assert.Contains(smoke.audio.clip.name, new[] { "hiss", "fizz" });
		Assert.True(smoke.audio.isPlaying);
	}

	[Fact]
	public void Background_covers_the_screen_and_the_hud_sits_at_its_viewport_points()
	{
		Start();
		var l = Level.Load();
		var r = l.background.guiTexture.pixelInset;
		// The background inset starts left of and below the origin and reaches at least 800 by
		// 480.
		Assert.True(r.x < 0 && r.y < 0 && r.x + r.width >= 800 && r.y + r.height >= 480);
		var cam = l.guiCam.camera;
		// Each HUD element sits at a fixed viewport point, 10 units in front of the GUI camera.
		Assert.Equal(cam.ViewportToWorldPoint(new Vector3(0.025f, 0.95f, 10)), l.timer.transform.position);
		Assert.Equal(cam.ViewportToWorldPoint(new Vector3(0.915f, 0.9125f, 10)), l.crashes.transform.position);
		Assert.Equal(cam.ViewportToWorldPoint(new Vector3(0.95f, 0.92f, 10)), l.checkpointButton.transform.position);
	}
}
