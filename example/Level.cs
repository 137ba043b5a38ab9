// The host's part for a level: builds in code what the level's scene holds (the tank with its HUD,
// the joystick, the level object, the pickup points) and the prefabs the scripts load by name.
// Art is a blank placeholder; colliders get the radii the engine stand-in uses for contacts.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Level
{
	/// <summary>
	/// The build order matters: each AddComponent on an object still in the scene sends Awake at
	/// once, before the fields below are set, while Start waits for the first Engine.Frame, when
	/// every field is in place.
	/// </summary>
	public static void Load(string name)
	{
		// Clears the objects, coroutines and pending destroys a previous level left, and sets game
		// time back to zero.
		Engine.Reset();
		SceneManager.LoadScene(name);
		// GetAxis("Vertical1") reads 1 while W is held, -1 while S is, and 0 with both or neither.
		Input.SetAxis("Vertical1", KeyCode.W, KeyCode.S);
		Input.SetAxis("Horizontal1", KeyCode.D, KeyCode.A);
		// These four names only have to load; each prefab holds nothing but its transform.
		foreach (string blank in new[] { "mesh", "gameOverUI", "pause", "congrats" })
			Resources.Register(blank, new GameObject(blank));
		// Register takes each object out of the scene as a prefab. The last argument is its
		// contact radius, and 0 gives no collider at all, so the drone and both explosion effects
		// never touch anything.
		Resources.Register("bullet", Thing("bullet", "bullet", 0.3f));
		Resources.Register("EMPBlast", Thing("EMPBlast", "EMPBlast", 0.4f));
		// The script is added after Register, to an asset, so it gets no Awake here; each copy
		// gets its Awake when Instantiate makes it.
		Resources.Register("missile", Thing("missile", "missile", 0.3f)).AddComponent<MissileBehaviour>();
		Resources.Register("Flames", Thing("Flames", "flame", 0.45f));
		Resources.Register("IED", Thing("IED", "IED", 0.4f));
		Resources.Register("sniperdrone", Thing("sniperdrone", "sniper", 0f)).AddComponent<droneBehaviour>();
		Resources.Register("PlasmaBullet", Thing("PlasmaBullet", "plasmaBullet", 0.3f)).AddComponent<plasmaScript>();
		Resources.Register("SniperBullet", Thing("SniperBullet", "sniperBullet", 0.3f));
		Resources.Register("BigExplosionEffect", Thing("BigExplosionEffect", "BEE", 0f));
		Resources.Register("PlasmaExplosionEffect", Thing("PlasmaExplosionEffect", "PE", 0f));
		Resources.Register("EMP", Thing("EMP", "enemyEMP", 0.4f));
		Resources.Register("missileEnemy", Thing("missileEnemy", "missile", 0.3f));
		// The crate stays in the scene until Register below, so its pickups script gets Awake as
		// it is added, before token is filled.
		GameObject crate = Thing("Pickup", "Untagged", 0.5f);
		crate.AddComponent<Rigidbody>();
		pickups kinds = crate.AddComponent<pickups>();
		// In the order of pickups.checkWeapon's names: 1 seeker, 2 EMP, 3 artillery, 4 mine, 5 plasma, 6 health.
		kinds.token = new[] { "token_sniper", "token_seeker", "token_emp", "token_art", "tokens_mine", "tokens_plasma", "token_health", "token_flame" }
			.Select(Token).ToArray();
		Resources.Register("Pickup", crate);

		new GameObject("Canvas");
		new GameObject("Image (1)").AddComponent<Image>();
		// Find only sees objects in the scene, so GameObject.Find("pause") gets this button, not
		// the blank prefab registered under the same name.
		new GameObject("pause").AddComponent<Button>();
		VirtualJoystick joy = new GameObject("joystick").AddComponent<VirtualJoystick>();
		// Drag offsets are measured from this point: with the joystick's radius of 50, a pointer
		// at (150, 100) gives InputDirection (1, 0, 0).
		joy.transform.position = new Vector3(100f, 100f, 0f);
		// Must come after the Canvas is made, since Tank finds it by name to hang the HUD on.
		Tank(joy);

		GameObject level = new GameObject("level");
		waveScript wave = level.AddComponent<waveScript>();
		wave.levelInd = Child(level, "banner").AddComponent<Text>();
		// Five spawn points that stay in the scene, spread from x = -14 to 14 at z = 20 and 26.
		wave.ESP = new[] { new Vector3(-8f, 0f, 20f), new Vector3(0f, 0f, 20f), new Vector3(8f, 0f, 20f), new Vector3(-14f, 0f, 26f), new Vector3(14f, 0f, 26f) }
			.Select(p => Point("ESP", "Untagged", p)).ToArray();
		wave.bullTank = Enemy("bullTank", "TANKENEMY");
		wave.tankEMP = Enemy("tankEMP", "TANKEMP");
		wave.tankMis = Enemy("tankMissile", "TANKMISSILE");
		wave.tankFlame = Enemy("tankFlame", "TANKFLAME");
		// Clone adds "(Clone)" only to the root, so in a shown copy the child can still be found
		// as "levelName".
		GameObject end = new GameObject("levelEnd");
		Child(end, "levelName").AddComponent<Text>();
		wave.levelEndUIref = Engine.MakePrefab(end);
		Sounds(wave);
		// Four pickup points tagged ESPT, two on each side of x = 0.
		foreach (Vector3 p in new[] { new Vector3(12f, 0f, 4f), new Vector3(-12f, 0f, 4f), new Vector3(12f, 0f, -8f), new Vector3(-12f, 0f, -8f) })
			Point("pickup point", "ESPT", p);
	}

	static void Tank(VirtualJoystick joy)
	{
		// The tank stays in the scene; its BoxCollider keeps the default radius of 0.5.
		GameObject tank = new GameObject("TANK") { tag = "TANK" };
		Rigidbody body = tank.AddComponent<Rigidbody>();
		tank.AddComponent<BoxCollider>();
		move drive = tank.AddComponent<move>();
		drive.joy = joy;
		Sounds(drive);
		shoot gun = tank.AddComponent<shoot>();
		gun.turret = Child(tank, "turret").transform;
		// As a child, it stays one unit above the tank wherever the tank moves.
		Child(tank, "tankdamppos").transform.localPosition = new Vector3(0f, 1f, 0f);
		gun.indicator = Child(tank, "indicator");
		gun.parts = new[] { Child(tank, "hull"), Child(tank, "track") };
		gun.selCam = new[] { Child(tank, "camera").AddComponent<Camera>(), Child(tank, "sky camera").AddComponent<Camera>() };
		// Only the first camera starts enabled.
		gun.selCam[1].enabled = false;
		// Finds the Canvas made in Load; if Tank ran first, this would be null and Child would
		// throw.
		GameObject hud = GameObject.Find("Canvas");
		gun.healthImage = Child(hud, "health").AddComponent<Image>();
		gun.slctd = Child(hud, "weapon").AddComponent<Image>();
		gun.ammoCount = Child(hud, "ammo").AddComponent<Text>();
		// Seven blank sprites, "weapon 0" to "weapon 6", one for each index of weapImg.
		gun.weapImg = new Sprite[7];
		for (int i = 0; i < 7; i++)
			gun.weapImg[i] = new Sprite { name = "weapon " + i };
		// Both pop-up fields hold the same prefab.
		gun.popUpText = gun.popUpText1 = Engine.MakePrefab(new GameObject("popUpText"));
		gun.self = body;
		Sounds(gun);
	}

	/// <summary>An enemy tank: a "body" child counts it, its turret faces backward as enemies fire along -turret.forward.</summary>
	static GameObject Enemy(string name, string tag)
	{
		GameObject enemy = new GameObject(name) { tag = tag };
		enemy.AddComponent<Rigidbody>();
		// A little wider than the tank's 0.5, so an enemy and the tank touch once their centres
		// come within 1.05.
		enemy.AddComponent<BoxCollider>().radius = 0.55f;
		Child(enemy, "body").tag = "body";
		shootAI ai = enemy.AddComponent<shootAI>();
		ai.turret = Child(enemy, "turret").transform;
		ai.turret.localRotation = Quaternion.Euler(0f, 180f, 0f);
		ai.parts = new[] { Child(enemy, "hull"), Child(enemy, "track") };
		ai.img = Child(enemy, "health").AddComponent<Image>();
		Sounds(ai);
		return Engine.MakePrefab(enemy);
	}

	static GameObject Token(string name)
	{
		// A 0.4 contact radius; tokenControl gets Awake while the token is still in the scene,
		// before MakePrefab takes it out.
		GameObject token = Thing(name, "Untagged", 0.4f);
		token.AddComponent<Rigidbody>();
		token.AddComponent<tokenControl>();
		return Engine.MakePrefab(token);
	}

	static GameObject Thing(string name, string tag, float radius)
	{
		GameObject thing = new GameObject(name) { tag = tag };
		// A radius of 0 or less adds no collider, and Step only checks objects that have one.
		if (radius > 0f)
			thing.AddComponent<CapsuleCollider>().radius = radius;
		return thing;
	}

	static Transform Point(string name, string tag, Vector3 position)
	{
		GameObject point = new GameObject(name) { tag = tag };
		point.transform.position = position;
		return point.transform;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// With worldPositionStays false the child keeps a zero local offset, so it sits at its
		// parent's position and turns with it.
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>Gives each AudioSource field of the script a source of its own on the script's object.</summary>
	static void Sounds(MonoBehaviour script)
	{
		// GetFields() without flags lists only public fields, so a private AudioSource field stays
		// null. Each call adds separate sources, so the tank ends up with one for each AudioSource
		// field of move and of shoot.
		foreach (FieldInfo field in script.GetType().GetFields())
			if (field.FieldType == typeof(AudioSource))
				field.SetValue(script, script.gameObject.AddComponent<AudioSource>());
	}
}
