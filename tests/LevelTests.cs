/*
 * Tests that load whole levels through Level.Load and play them with keys, joystick drags and
 * spawned copies of loaded prefabs. They check the tank, its shoot component, enemies, pickups and
 * the flow of waves. The constructor loads "lvl1", runs one frame, then finds the object named
 * "TANK" and its gun for the tests to share. Helpers hold keys for set frame counts, place copies,
 * make still "body" targets, and stop the waves by deactivating the object named "level".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The game played in the example's own level, as the start builds it.</summary>
public class LevelTests
{
	readonly GameObject tank;
	readonly shoot gun;

	public LevelTests()
	{
		Level.Load("lvl1");
		Engine.Frame();
		// The tank is looked up only after one frame of the loaded level has run.
		tank = GameObject.Find("TANK");
		gun = tank.GetComponent<shoot>();
	}

	static void Press(KeyCode key, int frames = 1)
	{
		// The key is released without a further frame, so the next Engine.Frame sees it up.
		Input.SetKey(key, true);
		Engine.Frame(frames);
		Input.SetKey(key, false);
	}

	static GameObject Spawn(GameObject prefab, Vector3 position)
	{
		// The copy is moved after Instantiate, and the prefab itself keeps its place.
		GameObject copy = Object.Instantiate(prefab);
		copy.transform.position = position;
		return copy;
	}

	/// <summary>
	/// A loaded object that is not a GameObject makes this cast throw.
	/// </summary>
	static GameObject Prefab(string name) => (GameObject)Resources.Load(name);

	/// <summary>A still "body" for seeking weapons to aim at, with a collider when it is to be hit.</summary>
	static GameObject Dummy(Vector3 position, float radius = 0f)
	{
		GameObject body = new GameObject("dummy") { tag = "body" };
		body.transform.position = position;
		// With radius 0 no collider is added, so the dummy can be aimed at but nothing hits it.
		if (radius > 0f)
			body.AddComponent<BoxCollider>().radius = radius;
		return body;
	}

	/// <summary>
	/// Returns one object with the tag, or null when none exists, which is what the tests assert
	/// on.
	/// </summary>
	static GameObject Tracked(string tag) => GameObject.FindGameObjectWithTag(tag);

	/// <summary>Keeps the waves out of a test that needs the field to itself.</summary>
	static waveScript StopWaves()
	{
		// Deactivating "level" halts its waves, while its waveScript stays reachable for the enemy
		// prefabs it holds.
		GameObject level = GameObject.Find("level");
		level.SetActive(false);
		return level.GetComponent<waveScript>();
	}

	[Fact]
	public void TankDrivesByKeysAndJoystickAndEmpBlacksItOutForFiveSeconds()
	{
		// Fifty frames of W move the tank 10 units along z, and 75 frames of D turn it to face +x.
		Press(KeyCode.W, 50);
		Assert.Equal(10f, tank.transform.position.z, 1);
		Press(KeyCode.D, 75);
		Assert.Equal(1f, tank.transform.forward.x, 2);
		VirtualJoystick joy = GameObject.Find("joystick").GetComponent<VirtualJoystick>();
		// Dragging the joystick drives the tank 10 units along x in 50 frames, with the engine
		// sound playing.
		joy.OnDrag(new PointerEventData { position = new Vector2(100f, 150f) });
		Engine.Frame(50);
		Assert.Equal(10f, tank.transform.position.x, 1);
		Assert.True(tank.GetComponent<move>().engineAudio.isPlaying);
		joy.OnPointerUp(new PointerEventData());

		// An EMP copy on the tank turns the blackout image on. Then 241 frames of W leave x at 10,
		// and within 20 more the blackout ends and the tank moves again.
		Spawn(Prefab("EMP"), tank.transform.position);
		Engine.Frame();
		Image blackout = GameObject.Find("Image (1)").GetComponent<Image>();
		Assert.True(blackout.enabled);
		Press(KeyCode.W, 240);
		Assert.Equal(10f, tank.transform.position.x, 1);
		Press(KeyCode.W, 20);
		Assert.False(blackout.enabled);
		Assert.True(tank.transform.position.x > 11f);

		Spawn(Prefab("EMP"), tank.transform.position);
		Engine.Frame();
		float stoppedAt = tank.transform.position.x;
		Press(KeyCode.W, 200);
		// Under a second EMP the tank neither moves nor fires, so slot 0 keeps its 30 rounds.
		Press(KeyCode.Space);
		Assert.Equal(stoppedAt, tank.transform.position.x, 2);
		Assert.Equal(30, gun.ammo[0]);
	}

	[Fact]
	public void EachWeaponFiresItsRoundSpendsAmmoAndKeepsItsReload()
	{
		StopWaves();
		// A still target without a collider, for the weapons that seek one.
		Dummy(new Vector3(20f, 0f, 25f));
		// Slot, the round's tag, and its reload in frames (0: none). The EMP blast stays where it
		// is fired, so it goes last.
		var weapons = new (int slot, string tag, int reload)[] { (0, "bullet", 0), (3, "sniperBullet", 0), (2, "missile", 25), (4, "plasmaBullet", 35), (5, "flame", 0), (6, "IED", 250), (1, "EMPBlast", 50) };
		// Each slot gets 5 rounds, and the first press spends one and puts its round in play. A
		// second immediate press spends another only when the weapon has no reload; after reload +
		// 1 frames a press spends again. For the missile, with reload 25, ammo goes 5 to 4, stays
		// at 4 when blocked, then drops to 3 after 26 frames.
		foreach (var weapon in weapons)
		{
			gun.ammo[weapon.slot] = 5;
			gun.choice = weapon.slot;
			Press(KeyCode.Space);
			Assert.Equal(4, gun.ammo[weapon.slot]);
			Assert.NotNull(Tracked(weapon.tag));
			Press(KeyCode.Space);
			Assert.Equal(weapon.reload > 0 ? 4 : 3, gun.ammo[weapon.slot]);
			Engine.Frame(weapon.reload + 1);
			Press(KeyCode.Space);
			Assert.Equal(weapon.reload > 0 ? 3 : 2, gun.ammo[weapon.slot]);
			Engine.Frame(weapon.reload + 1);
			// The slot is emptied, and its reload has passed, before the next weapon's turn.
			gun.ammo[weapon.slot] = 0;
		}
	}

	[Fact]
	public void WeaponChangeSkipsEmptySlotsAndWraps()
	{
		// Slots 1 and 2 are empty at the start, so one LeftShift goes from 0 straight to 3. The
		// HUD then shows slot 3's 4 rounds and its sprite.
		gun.ammo[3] = 4;
		Press(KeyCode.LeftShift);
		Engine.Frame(2);
		Assert.Equal(3, gun.choice);
		Assert.Equal("4", gun.ammoCount.text);
		Assert.Same(gun.weapImg[3], gun.slctd.sprite);
		gun.ammo[6] = 1;
		string log = ComponentTests.Logged(() =>
		{
			// From slot 3, slots 4 and 5 are empty, so the choice goes to 6, and the next press
			// wraps round to 0.
			Press(KeyCode.LeftShift);
			Engine.Frame(5);
			Assert.Equal(6, gun.choice);
			Press(KeyCode.LeftShift);
			Assert.Equal(0, gun.choice);
			// Forcing the choice onto an empty slot must not throw, and the gun falls back to slot
			// 0.
			gun.ammo[6] = 0;
			gun.choice = 6;
			Engine.Frame(3);
		});
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(0, gun.choice);
	}

	[Fact]
	public void AnEmptyTankFiresNothingAndFiresAgainAfterAPickup()
	{
		// With slot 0 empty, a press fires nothing and the count reads "0".
		gun.ammo[0] = 0;
		string log = ComponentTests.Logged(() =>
		{
			Engine.Frame();
			Press(KeyCode.Space);
			Assert.Null(Tracked("bullet"));
			Assert.Equal("0", gun.ammoCount.text);
			// After token 2 is picked up and a press follows, the choice is slot 1 holding 4
			// rounds, and nothing has thrown.
			Spawn(Prefab("Pickup").GetComponent<pickups>().token[2], tank.transform.position);
			Engine.Frame(3);
			Press(KeyCode.Space);
		});
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(1, gun.choice);
		Assert.Equal(4, gun.ammo[1]);
	}

	[Fact]
	public void RightShiftSwapsTheCameras()
	{
		gun.ammo[5] = 5;
		// Slot 5 gets rounds and fires once before the cameras are swapped.
		gun.choice = 5;
		Press(KeyCode.Space);
		// RightShift switches from camera 0 to camera 1 and makes the tank's body kinematic, and a
		// second press switches back.
		Press(KeyCode.RightShift);
		Assert.False(gun.selCam[0].enabled);
		Assert.True(gun.selCam[1].enabled);
		Assert.True(tank.GetComponent<Rigidbody>().isKinematic);
		Press(KeyCode.RightShift);
		Assert.True(gun.selCam[0].enabled);
		Assert.False(gun.selCam[1].enabled);
	}

	[Fact]
	public void TokensAddAmmoOrHealthAndAmmoIsCapped()
	{
		GameObject[] tokens = Prefab("Pickup").GetComponent<pickups>().token;
		// Health starts at a quarter, and all four tokens are picked up in one frame.
		gun.healthImage.fillAmount = 0.25f;
		GameObject seeker = Spawn(tokens[1], tank.transform.position);
		Spawn(tokens[6], tank.transform.position);
		Spawn(tokens[3], tank.transform.position);
		Spawn(tokens[3], tank.transform.position);
		Engine.Frame();
		Assert.Equal(6, gun.ammo[2]);
		Assert.Equal(0.75f, gun.healthImage.fillAmount, 4);
		// Slot 2 ends at 6, health at 0.75, and slot 0 at its cap of 40 after two of token 3. Each
		// token that is picked up is destroyed.
		Assert.Equal(40, gun.ammo[0]);
		Assert.False(seeker);
	}

	[Fact]
	public void HitsLowerHealthAndDeathBreaksTheTankAndShowsGameOver()
	{
		// One bullet on the tank takes 0.05 off its health.
		Spawn(Prefab("bullet"), tank.transform.position);
		Engine.Frame();
		Assert.Equal(0.95f, gun.healthImage.fillAmount, 4);
		for (int i = 0; i < 5; i++)
			Spawn(Prefab("missileEnemy"), tank.transform.position);
		Engine.Frame(2);
		Assert.NotNull(GameObject.Find("gameOverUI(Clone)"));
		// Each broken part gets exactly one Rigidbody, with none added twice.
		Assert.All(gun.parts, part => Assert.Single(part.GetComponents<Rigidbody>()));
		Engine.Frame(100);
		Assert.False(tank);
		// An enemy spawned after the tank is gone must run without throwing.
		Spawn(StopWaves().bullTank, new Vector3(0f, 0f, 20f));
		Assert.DoesNotContain("Exception", ComponentTests.Logged(() => Engine.Frame(10)));
	}

	[Fact]
	public void EnemyChasesFiresAndBreaksApartWhenKilled()
	{
		// The enemy starts 20 units out along z, closes to about 10 within 100 frames and holds
		// there. 120 more frames of its fire leave health between 0.5 and 0.95.
		GameObject enemy = Spawn(StopWaves().bullTank, new Vector3(0f, 0f, 20f));
		Engine.Frame(100);
		Assert.InRange(enemy.transform.position.z, 9f, 11f);
		Engine.Frame(120);
		Assert.InRange(gun.healthImage.fillAmount, 0.5f, 0.95f);

		shootAI ai = enemy.GetComponent<shootAI>();
		// An IED on the enemy detaches its parts, each with one Rigidbody. The hull is gone within
		// 50 frames and the parts within 150 more.
		Spawn(Prefab("IED"), enemy.transform.position);
		Engine.Frame(2);
		Assert.All(ai.parts, part => Assert.Null(part.transform.parent));
		Assert.All(ai.parts, part => Assert.Single(part.GetComponents<Rigidbody>()));
		Engine.Frame(50);
		Assert.False(enemy);
		Assert.All(ai.parts, part => Assert.True(part));
		Engine.Frame(150);
		Assert.All(ai.parts, part => Assert.False(part));
	}

	[Fact]
	public void EmpStunsAnEnemyButNotAnEmpTankAndEndColRemovesIt()
	{
		waveScript wave = StopWaves();
		// One regular tank and one EMP tank are placed side by side, and the regular one's z is
		// recorded after a frame.
		GameObject bull = Spawn(wave.bullTank, new Vector3(-2f, 0f, 20f));
		GameObject emp = Spawn(wave.tankEMP, new Vector3(2f, 0f, 20f));
		Engine.Frame();
		float stunnedAt = bull.transform.position.z;
		Spawn(Prefab("EMPBlast"), bull.transform.position);
		Spawn(Prefab("EMPBlast"), emp.transform.position);
		// After 100 frames the regular tank has not moved and has lost 0.2 health, while the EMP
		// tank has kept advancing.
		Engine.Frame(100);
		Assert.Equal(stunnedAt, bull.transform.position.z, 2);
		Assert.True(emp.transform.position.z < 19f);
		Assert.Equal(0.8f, bull.GetComponent<shootAI>().img.fillAmount, 4);

		// An "endCol"-tagged collider placed on the EMP tank removes it within one frame.
		new GameObject("end") { tag = "endCol" }.AddComponent<BoxCollider>().transform.position = emp.transform.position;
		Engine.Frame();
		Assert.False(emp);
	}

	[Fact]
	public void AShotCrateBreaksIntoATokenLaunchedUpward()
	{
		pickups crate = GameObject.Find("p0").GetComponent<pickups>();
		// A bullet breaks crate "p0". Its itemRef field still reaches the spawned token copy after
		// the crate is destroyed, and that copy is moving upward.
		Spawn(Prefab("bullet"), crate.transform.position);
		Engine.Frame();
		Assert.False(crate);
		Assert.EndsWith("(Clone)", crate.itemRef.name);
		Assert.NotNull(crate.itemRef.GetComponent<tokenControl>());
		Assert.True(crate.itemRef.GetComponent<Rigidbody>().velocity.y > 0f);
	}

	[Fact]
	public void SeekerHomesOnTheNearestBodyAndExplodesOnce()
	{
		StopWaves();
		// The near body is at (8, 0, 3) and the far one at (-20, 0, 20), and both can be hit.
		Dummy(new Vector3(8f, 0f, 3f), 0.5f);
		Dummy(new Vector3(-20f, 0f, 20f), 0.5f);
		gun.ammo[2] = 1;
		gun.choice = 2;
		Press(KeyCode.Space);
		Engine.Frame(40);
		// After 40 frames one "BEE" object exists and the missile has no CapsuleCollider. Sixty
		// frames later both are gone.
		Assert.Single(GameObject.FindGameObjectsWithTag("BEE"));
		Assert.Null(Tracked("missile").GetComponent<CapsuleCollider>());
		Engine.Frame(60);
		Assert.Null(Tracked("missile"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("BEE"));
	}

	[Fact]
	public void PlasmaRoundExplodesOnContact()
	{
		// The target is 8 units ahead along z. Within 20 frames the round is gone and a "PE"
		// object exists.
		Dummy(new Vector3(0f, 0f, 8f), 0.5f);
		gun.ammo[4] = 1;
		gun.choice = 4;
		Press(KeyCode.Space);
		Engine.Frame(20);
		Assert.Null(Tracked("plasmaBullet"));
		Assert.NotNull(Tracked("PE"));
	}

	[Fact]
	public void SniperRoundFliesAtTheDronesTarget()
	{
		StopWaves();
		// These bodies have no collider, so the round is not stopped. The nearer body becomes the
		// drone's target.
		GameObject near = Dummy(new Vector3(10f, 0f, 10f));
		Dummy(new Vector3(-10f, 0f, 30f));
		gun.ammo[3] = 2;
		gun.choice = 3;
		Press(KeyCode.Space);
		Assert.Same(near.transform, droneBehaviour.target);
		Vector3 start = GameObject.Find("tankdamppos").transform.position;
		Vector3 flight = Tracked("sniperBullet").GetComponent<Rigidbody>().velocity;
		// A dot product of 1 between unit vectors means the velocity points straight from
		// "tankdamppos" at the target.
		Assert.Equal(1f, Vector3.Dot(flight.normalized, (near.transform.position - start).normalized), 3);
	}

	[Theory]
	[InlineData("lvl1")]
	[InlineData("lvl2")]
	[InlineData("lvl3")]
	[InlineData("lvl4")]
	[InlineData("lvl5")]
	public void EachLevelStartsItsFirstWave(string name)
	{
		Level.Load(name);
		// 300 frames bring "Wave 1" onto the banner, and 110 more bring the first enemy bodies.
		Engine.Frame(300);
		Assert.Equal("Wave 1", GameObject.Find("banner").GetComponent<Text>().text);
		Engine.Frame(110);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("body"));
	}

	static void KillAll()
	{
		// Each "body" must have a parent with shootAI; a Dummy has no parent and would throw a
		// NullReferenceException here.
		foreach (GameObject body in GameObject.FindGameObjectsWithTag("body"))
			body.transform.parent.GetComponent<shootAI>().img.fillAmount = 0f;
		Engine.Frame(60);
	}

	[Fact]
	public void LevelRunsItsWavesToTheEndScreenAndSavesIt()
	{
		Level.Load("lvl3");
		// As in the test above, 410 frames are enough to reach the first wave's enemies.
		Engine.Frame(410);
		KillAll();
		Text banner = GameObject.Find("banner").GetComponent<Text>();
		Assert.Equal("Wave 2", banner.text);
		Engine.Frame(150);
		// Wave 2 has two bodies, and the end screen stays absent until they die.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("body").Length);
		Assert.Null(GameObject.Find("levelName"));
		KillAll();
		Assert.Equal("Level 3\n Completed!!", GameObject.Find("levelName").GetComponent<Text>().text);
		// Completing level 3 saves 3 under "Completedlvls".
		Assert.Equal(3, PlayerPrefs.GetInt("Completedlvls"));

		Level.Load("lvl1");
		Engine.Frame(410);
		KillAll();
		Assert.Equal("Level 1\n Completed!!", GameObject.Find("levelName").GetComponent<Text>().text);
		// A later win on level 1 leaves the saved 3 in place, so the stored value does not go
		// down.
		Assert.Equal(3, PlayerPrefs.GetInt("Completedlvls"));
	}

	[Fact]
	public void PauseHoldsTheLevelAndResumesIt()
	{
		Button pause = GameObject.Find("pause").GetComponent<Button>();
		Text banner = GameObject.Find("banner").GetComponent<Text>();
		// Pausing through the button's onClick: 500 frames, well past the 300 that bring "Wave 1",
		// leave "Level 1" showing and a pause overlay copy in place.
		pause.onClick.Invoke();
		Engine.Frame(500);
		Assert.Equal("Level 1", banner.text);
		Assert.NotNull(GameObject.Find("pause(Clone)"));
		// A second click resumes the level, and 260 more frames bring up the wave and remove the
		// overlay.
		pause.onClick.Invoke();
		Engine.Frame(260);
		Assert.Equal("Wave 1", banner.text);
		Assert.Null(GameObject.Find("pause(Clone)"));
	}
}
