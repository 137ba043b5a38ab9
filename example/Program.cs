// The start: loads a level the way its scene would and plays it from commands typed on standard
// input, one a line, printing one status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Makes float.Parse read "2.5" with a dot on any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Level.Load(args.Length > 0 ? args[0] : "lvl1");
VirtualJoystick joy = GameObject.Find("joystick").GetComponent<VirtualJoystick>();
Text banner = GameObject.Find("banner").GetComponent<Text>();
string line;
while ((line = Console.ReadLine()) != null)
{
	string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (word.Length == 0)
		continue;
	try
	{
		switch (word[0])
		{
			case "hold":
			case "press":
				// Keys are joined by "+" and matched by name ignoring case, as in "w+d"; an
				// unknown name throws ArgumentException.
				KeyCode[] keys = word[1].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();
				foreach (KeyCode key in keys)
					Input.SetKey(key, true);
				// Keys go down before the frames run and up after, so GetKeyDown is true only in
				// the first frame, and GetKeyUp only in the next frame run.
				Engine.Frame(Frames(word, 2));
				foreach (KeyCode key in keys)
					Input.SetKey(key, false);
				break;
			case "drag":
				Vector3 centre = joy.transform.position;
				// "drag 25 0" gives InputDirection (0.5, 0, 0), which stays until release.
				joy.OnDrag(new PointerEventData { position = new Vector2(centre.x + float.Parse(word[1]), centre.y + float.Parse(word[2])) });
				Engine.Frame(Frames(word, 3));
				break;
			case "release":
				joy.OnPointerUp(new PointerEventData());
				Engine.Frame();
				break;
			case "pause":
				GameObject.Find("pause").GetComponent<Button>().onClick.Invoke();
				Engine.Frame();
				break;
			case "wait":
				Engine.Frame(Frames(word, 1));
				break;
			default:
				throw new FormatException("unknown command '" + word[0] + "'");
		}
	}
	catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
	{
		Console.WriteLine("? " + e.Message + " (hold KEY[+KEY] [frames], press KEY, drag DX DY [frames], release, pause, wait FRAMES)");
		continue;
	}
	Console.WriteLine(Status());
}

static int Frames(string[] word, int at) => word.Length > at ? int.Parse(word[at]) : 1;

string Status()
{
	GameObject tank = GameObject.Find("TANK");
	shoot gun = tank ? tank.GetComponent<shoot>() : null;
	GameObject end = GameObject.Find("levelName");
	// The level-end text replaces the banner while a copy of that panel is in the scene; line
	// breaks are removed to keep one line.
	string shown = end ? end.GetComponent<Text>().text.Replace("\n", "") : banner.text;
	// A choice below 0 shows 0 ammo instead of indexing the array.
	return (gun ? $"tank {tank.transform.position} health {gun.healthImage.fillAmount:F2} weapon {gun.choice} ammo {(gun.choice < 0 ? 0 : gun.ammo[gun.choice])}" : "tank destroyed")
		+ $" | banner \"{shown}\" | enemies {GameObject.FindGameObjectsWithTag("body").Length} | Completedlvls {PlayerPrefs.GetInt("Completedlvls")}";
}
