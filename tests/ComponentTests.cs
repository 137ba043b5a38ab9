/*
 * Unit tests that build single objects in an empty engine world, attach one game script each, and
 * drive it with Engine.Frame, keys set through Input, or pointer events. Each test then checks
 * transforms, physics, UI values or captured console output. The constructor resets the world
 * before every test, and Logged captures what scripts print so tests can match exact log lines. A
 * tagged object passed to Engine.MakePrefab is not returned by tag searches, so tagged counts
 * include only spawned copies.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one shared world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The components that need no level around them, each driven by the engine's frames.</summary>
public class ComponentTests
{
	public ComponentTests()
	{
		// xUnit builds a new instance for each test, so this reset runs before every one and no
		// test sees another's objects.
		Engine.Reset();
	}

	/// <summary>What the scripts log while run runs.</summary>
	internal static string Logged(Action run)
	{
		// The current writer is kept so it can be put back. The finally restores it even when run
		// throws, and the exception still reaches the test after that.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			run();
		}
		finally
		{
			Console.SetOut(console);
		}
		// Returns everything written through Console during run, as one string.
		return log.ToString();
	}

	[Fact]
	public void OrbSpinsEveryFrame()
	{
		orbControl orb = new GameObject("orb").AddComponent<orbControl>();
		Engine.Frame(20);
		// A forward.x between 0.1 and 1 shows the orb has turned away from its starting +z heading
		// over the 20 frames.
		Assert.InRange(orb.transform.forward.x, 0.1f, 1f);
	}

	[Fact]
	public void PatrolGathersThePatrolPointsAtStart()
	{
		new GameObject("a") { tag = "patrol" };
		new GameObject("b") { tag = "patrol" };
		// This object is untagged, so it must be left out: the count of 2 covers only the objects
		// tagged "patrol".
		new GameObject("c");
		patrol guard = new GameObject("guard").AddComponent<patrol>();
		Engine.Frame();
		Assert.Equal(2, guard.points.Length);
	}

	[Fact]
	public void SpringJointScriptKeepsItsJoints()
	{
		GameObject hook = new GameObject("hook");
		hook.AddComponent<SpringJoint>();
		hook.AddComponent<SpringJoint>();
		// Both joints are on the same object, and after the first frame the script's array holds
		// both of them.
		springJointScript script = hook.AddComponent<springJointScript>();
		Engine.Frame();
		Assert.Equal(2, script.sp.Length);
	}

	[Fact]
	public void TestLogsCollisionsAndTriggers()
	{
		GameObject probe = new GameObject("probe");
		probe.AddComponent<BoxCollider>();
		probe.AddComponent<test>();
		new GameObject("rock").AddComponent<BoxCollider>();
		GameObject zone = new GameObject("zone");
		zone.transform.position = new Vector3(10f, 0f, 0f);
		zone.AddComponent<BoxCollider>().isTrigger = true;
		// On the first frame probe and rock overlap at the origin. Moving probe onto the trigger
		// zone at x = 10 gives the second frame a trigger contact.
		string log = Logged(() =>
		{
			Engine.Frame();
			probe.transform.position = zone.transform.position;
			Engine.Frame();
		});
		// The expected lines have no spaces between the names, and the collision line ends with
		// the other object's ToString form.
		Assert.Contains("probehas collidedrock (UnityEngine.GameObject)", log);
		Assert.Contains("probehas triggered byzone", log);
	}

	[Fact]
	public void TextScriptTakesItsText()
	{
		GameObject label = new GameObject("label");
		Text text = label.AddComponent<Text>();
		textScript script = label.AddComponent<textScript>();
		Engine.Frame();
		Assert.Same(text, script.txt);
	}

	[Fact]
	public void ShowSliderValueShowsAWholePercent()
	{
		GameObject label = new GameObject("label");
		Text text = label.AddComponent<Text>();
		// Called directly with no frame run: 0.456 is 45.6 percent, shown rounded to the whole
		// "46%".
		label.AddComponent<ShowSliderValue>().UpdateLabel(0.456f);
		Assert.Equal("46%", text.text);
	}

	[Fact]
	public void TiltWindowTiltsTowardTheMouse()
	{
		TiltWindow window = new GameObject("window").AddComponent<TiltWindow>();
		// With the mouse at the top-right corner, 200 frames let the tilt settle before the
		// forward vector is read.
		Input.mousePosition = new Vector3(Screen.width, Screen.height, 0f);
		Engine.Frame(200);
		// Set back before the asserts, so the mouse is restored whether or not they pass.
		Input.mousePosition = Vector3.zero;
		Assert.InRange(window.transform.forward.x, 0.08f, 0.09f);
		Assert.InRange(window.transform.forward.y, 0.05f, 0.06f);
	}

	[Fact]
	public void UIDirectionControlHoldsItsRotationWhileTheParentTurns()
	{
		GameObject tank = new GameObject("tank");
		// The parent already faces +x, turned 90 degrees about y, when the bar starts.
		tank.transform.Rotate(0f, 90f, 0f);
		GameObject bar = new GameObject("bar");
		bar.transform.SetParent(tank.transform);
		bar.AddComponent<UIDirectionControl>();
		Engine.Frame();
		tank.transform.Rotate(0f, 45f, 0f);
		Engine.Frame();
		// Turning the parent another 45 degrees still leaves the bar facing +x, the world rotation
		// it had on its first frame.
		Assert.Equal(1f, bar.transform.forward.x, 4);
	}

	[Fact]
	public void MoveplayerPushesAlongTheCrossedAxes()
	{
		// Each named axis is mapped to a positive and a negative key, with names ending in player
		// number 1.
		Input.SetAxis("Vertical1", KeyCode.W, KeyCode.S);
		Input.SetAxis("Horizontal1", KeyCode.D, KeyCode.A);
		GameObject ball = new GameObject("ball");
		Rigidbody body = ball.AddComponent<Rigidbody>();
		// Gravity is off, so any velocity comes from the script's push.
		body.useGravity = false;
		ball.AddComponent<moveplayer>();
		Input.SetKey(KeyCode.W, true);
		Engine.Frame(2);
		Input.SetKey(KeyCode.W, false);
		Assert.True(body.velocity.z > 0f);
		// Only the vertical axis is held, so x stays exactly 0 while z grows.
		Assert.Equal(0f, body.velocity.x);
	}

	[Fact]
	public void TokenSpinsReportsItsKindAndVanishesOnTheTank()
	{
		GameObject prefab = new GameObject("token_emp");
		prefab.AddComponent<tokenControl>();
		prefab.AddComponent<BoxCollider>();
		prefab.transform.position = new Vector3(5f, 0f, 0f);
		Engine.MakePrefab(prefab);
		// The object is registered as a prefab, and the test acts on an Instantiate copy of it.
		tokenControl token = UnityEngine.Object.Instantiate(prefab).GetComponent<tokenControl>();
		Engine.Frame(10);
		Assert.InRange(token.transform.forward.x, 0.1f, 1f);
		Assert.Contains("You got EMP", Logged(token.printPickUp));
		// An object made from "token_emp" reports the EMP kind, with code 2.
		Assert.Equal(2, token.code);

		new GameObject("TANK") { tag = "TANK" }.AddComponent<BoxCollider>().transform.position = token.transform.position;
		Engine.Frame();
		// A TANK-tagged collider placed on the token removes it within one frame, and a destroyed
		// object converts to false.
		Assert.False(token);
	}

	[Fact]
	public void JoystickFollowsTheDragAndCentresOnRelease()
	{
		VirtualJoystick joy = new GameObject("joystick").AddComponent<VirtualJoystick>();
		joy.transform.position = new Vector3(100f, 100f, 0f);
		// The joystick sits at (100, 100). A press 25 units above it reads as z 0.5, since screen
		// y maps to world z.
		joy.OnPointerDown(new PointerEventData { position = new Vector2(100f, 125f) });
		Assert.Equal(0.5f, joy.InputDirection.z, 4);
		joy.OnDrag(new PointerEventData { position = new Vector2(400f, 100f) });
		// A drag 300 units to the right reads as x exactly 1, so the reading is capped at length
		// 1. Z drops to 0 because the y offset is gone.
		Assert.Equal(1f, joy.InputDirection.x, 4);
		Assert.Equal(0f, joy.InputDirection.z, 4);
		joy.OnPointerUp(new PointerEventData());
		// Releasing the pointer returns the direction to zero.
		Assert.Equal(0f, joy.InputDirection.magnitude);
	}

	[Fact]
	public void TankMovementDrivesAndTurnsByItsPlayersAxesWithTheEngineClip()
	{
		Input.SetAxis("Vertical2", KeyCode.W, KeyCode.S);
		Input.SetAxis("Horizontal2", KeyCode.D, KeyCode.A);
		GameObject tank = new GameObject("tank");
		tank.AddComponent<Rigidbody>();
		TankMovement movement = tank.AddComponent<TankMovement>();
		// As player 2, the script reads the axes ending in 2 that were set above.
		movement.m_PlayerNumber = 2;
		movement.m_MovementAudio = tank.AddComponent<AudioSource>();
		movement.m_EngineIdling = new AudioClip();
		movement.m_EngineDriving = new AudioClip();
		Engine.Frame();
		// With no input on the first frame, the idling clip is chosen.
		Assert.Same(movement.m_EngineIdling, movement.m_MovementAudio.clip);
		Input.SetKey(KeyCode.W, true);
		Engine.Frame(50);
		Assert.Same(movement.m_EngineDriving, movement.m_MovementAudio.clip);
		Assert.InRange(movement.m_MovementAudio.pitch, 0.8f, 1.2f);
		Input.SetKey(KeyCode.W, false);
		Engine.Frame();
		// After 50 frames of driving and one with the key up, the tank has gone 12 units along z.
		Assert.Equal(12f, tank.transform.position.z, 2);
		Input.SetKey(KeyCode.D, true);
		Engine.Frame(26);
		Input.SetKey(KeyCode.D, false);
		// 26 frames of D turn the tank a quarter turn, from +z to +x.
		Assert.Equal(1f, tank.transform.forward.x, 3);
	}

	[Fact]
	public void TankShootingChargesWhileHeldAndFiresOnReleaseOrAtMaximum()
	{
		Input.SetAxis("Fire1", KeyCode.Space);
		GameObject shell = new GameObject("shell") { tag = "shell" };
		TankShooting shooting = new GameObject("tank").AddComponent<TankShooting>();
		// The shell prefab is tagged "shell", yet the search below finds none while charging, so
		// only fired copies are counted.
		shooting.m_Shell = Engine.MakePrefab(shell).AddComponent<Rigidbody>();
		// Shells start from the tank's own transform.
		shooting.m_FireTransform = shooting.transform;
		shooting.m_AimSlider = shooting.gameObject.AddComponent<Slider>();
		shooting.m_ShootingAudio = shooting.gameObject.AddComponent<AudioSource>();
		Engine.Frame();
		Input.SetKey(KeyCode.Space, true);
		Engine.Frame(20);
		// Twenty held frames charge the slider to 22.6 without firing. Release then fires a shell
		// whose z velocity equals that charge.
		Assert.Equal(22.6f, shooting.m_AimSlider.value, 3);
		Assert.Empty(GameObject.FindGameObjectsWithTag("shell"));
		Input.SetKey(KeyCode.Space, false);
		Engine.Frame();
		Assert.Equal(22.6f, GameObject.FindGameObjectWithTag("shell").GetComponent<Rigidbody>().velocity.z, 1);

		Input.SetKey(KeyCode.Space, true);
		// Held for 100 frames, the charge reaches its maximum and fires by itself. The release
		// then adds no third shell, and the second shell flies at 30.
		Engine.Frame(100);
		Input.SetKey(KeyCode.Space, false);
		Engine.Frame();
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("shell").Length);
		Assert.Equal(30f, GameObject.FindGameObjectsWithTag("shell")[1].GetComponent<Rigidbody>().velocity.z, 1);
	}

	[Fact]
	public void TankHealthShowsDamageAndDiesOnce()
	{
		GameObject tank = new GameObject("tank");
		TankHealth health = tank.AddComponent<TankHealth>();
		health.m_Slider = tank.AddComponent<Slider>();
		health.m_FillImage = tank.AddComponent<Image>();
		// The explosion prefab is tagged so that spawned explosions can be counted.
		health.m_ExplosionPrefab = Engine.MakePrefab(new GameObject("explosion") { tag = "explosion" });
		Engine.Frame();
		// 40 damage leaves 60 of 100, and the fill color then reads red 0.4 and green 0.6.
		health.TakeDamage(40f);
		Assert.Equal(60f, health.m_Slider.value);
		Assert.Equal(0.4f, health.m_FillImage.color.r, 4);
		Assert.Equal(0.6f, health.m_FillImage.color.g, 4);
		health.TakeDamage(60f);
		// The 60 damage brings health to 0 and kills the tank. The further 10 must not spawn a
		// second explosion, so exactly one is found.
		health.TakeDamage(10f);
		Assert.False(tank.activeInHierarchy);
		Assert.Single(GameObject.FindGameObjectsWithTag("explosion"));
	}

	[Fact]
	public void ShowAdShowsAnAd()
	{
		showAd ad = new GameObject("ad").AddComponent<showAd>();
		// ShowAd is called directly, and only its log line is checked.
		Assert.Contains("an ad is shown", Logged(ad.ShowAd));
	}

	[Fact]
	public void SpawnPickupsAddsOnePickupEveryThirtySeconds()
	{
		// Resources.Register makes "Pickup" loadable by that name for the spawner.
		Resources.Register("Pickup", new GameObject("Pickup") { tag = "pickup" });
		new GameObject("spawn point").AddComponent<spawnPickups>();
		Engine.Frame();
		// One pickup appears on the first frame.
		Assert.Single(GameObject.FindGameObjectsWithTag("pickup"));
		Engine.Frame(1490);
		Assert.Single(GameObject.FindGameObjectsWithTag("pickup"));
		Engine.Frame(20);
		// The second pickup appears between 1491 and 1511 frames after the first, and the third
		// 1500 frames later.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("pickup").Length);
		Engine.Frame(1500);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("pickup").Length);
	}
}
