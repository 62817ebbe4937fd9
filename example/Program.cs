// The start: it does the engine's part for the bowling game and holds no game rule. It builds the game
// scene in code as the Unity scene would hold it, runs the frames, feeds the player's input and the
// physics' results (which pins fall, what the ball touches) and prints what the screen shows.
// Input: one event a line, from the file named as the argument or from standard input; see README.md.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	const string sceneName = "game";
	/// <summary>A drag moves this many pixels a frame.</summary>
	const float dragSpeed = 25;

	public static void Main (string[] args)
	{
		Run(args.Length > 0 ? File.OpenText(args[0]) : Console.In);
	}

	/// <summary>Plays the input on a fresh device: no scene, no PlayerPrefs, normal time.</summary>
	public static void Run (TextReader input)
	{
		unload();
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		for (string line; (line = input.ReadLine()) != null;) {
			string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				if (w.Length > 0 && !play(w))
					Console.WriteLine("unknown event, skipped: " + line.Trim());
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("bad event, skipped: " + line.Trim());
			}
		}
	}

	static bool play (string[] w)
	{
		switch (w[0]) {
		case "mode":
			menuscript.aimode = w[1] == "ai";
			menuscript.ispractice = w[1] == "practice";
			menuscript.istilt = w.Contains("tilt");
			menuscript.ismachine = w.Contains("machine");
			return w[1] == "ai" || w[1] == "practice" || w[1] == "two";
		case "pref":
			string value = string.Join(" ", w.Skip(2));
			if (int.TryParse(value, out int whole))
				PlayerPrefs.SetInt(w[1], whole);
			else
				PlayerPrefs.SetString(w[1], value);
			return true;
		case "load":
			load();
			return true;
		case "drag":
			Vector3 from = new Vector3(number(w[1]), number(w[2]), 0), to = new Vector3(number(w[3]), number(w[4]), 0);
			press(from, to, (int)Math.Ceiling(Vector3.Distance(from, to) / dragSpeed));
			return true;
		case "tap":
			Vector3 at = new Vector3(number(w[1]), Screen.height - number(w[2]), 0);
			press(at, at, 0);
			return true;
		case "key":
			Input.keyUp = Enum.Parse<KeyCode>(w[1]);
			frame();
			return true;
		case "tilt":
			Input.acceleration = new Vector3(number(w[1]), 0, 0);
			return true;
		case "send":
			Camera.main.gameObject.SendMessage(w[1]);
			return true;
		case "hit":
		case "end":
			contact(w.Skip(1).ToArray());
			return true;
		case "wait":
			for (int i = (int)Math.Round(number(w[1]) / Time.step); i > 0; i--)
				frame();
			return true;
		case "screen":
			screen();
			return true;
		}
		return false;
	}

	static float number (string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static GameObject find (string name)
	{
		return GameObject.scene.FirstOrDefault(g => g.name == name);
	}

	static GameObject ball ()
	{
		return GameObject.scene.FirstOrDefault(g => g.GetComponent<BowlingBall>() != null);
	}

	/// <summary>The engine's loop for one frame, then the level load that the frame asked for.</summary>
	static void frame ()
	{
		Engine.frame();
		object level = Application.requested;
		Application.requested = null;
		if (sceneName.Equals(level)) {
			load();
		} else if (level != null) {
			unload();
			Console.WriteLine("level: " + level + " (the menu) is asked for; it is not part of this project");
		}
	}

	/// <summary>Press, move in even steps, one frame each, and release.</summary>
	static void press (Vector3 from, Vector3 to, int steps)
	{
		Input.mousePosition = Input.pressPosition = from;
		Input.down = Input.held = true;
		frame();
		for (int i = 1; i <= steps; i++) {
			Input.mousePosition = Vector3.Lerp(from, to, (float)i / steps);
			frame();
		}
		Input.held = false;
		Input.up = true;
		frame();
	}

	/// <summary>The physics' result of a roll: the named pins topple and the ball touches the first, else the lane end.</summary>
	static void contact (string[] pins)
	{
		GameObject rolling = ball();
		if (rolling == null || rolling.GetComponent<Rigidbody>().velocity == Vector3.zero) {
			Console.WriteLine("no roll is under way");
			return;
		}
		GameObject[] hits = pins.Select(n => find("pin" + n)).Where(p => p != null).ToArray();
		foreach (GameObject pin in hits)
			pin.transform.rotation = Quaternion.Euler(90, 0, 0);
		if (hits.Length > 0)
			rolling.SendMessage("OnCollisionEnter", new Collision { collider = hits[0].GetComponent<Collider>() });
		else
			rolling.SendMessage("OnTriggerEnter", find("end").GetComponent<Collider>());
	}

	static void screen ()
	{
		Console.WriteLine("screen: " + string.Join(" ", GUI.shown));
		Camera main = Camera.main;
		if (main == null)
			return;
		Controller controller = main.GetComponent<Controller>();
		GameObject rolling = ball();
		if (rolling != null)
			Console.WriteLine("ball: " + rolling.transform.position + " moving " + rolling.GetComponent<Rigidbody>().velocity);
		Console.WriteLine("camera: " + main.transform.position + ", follow " + (main.GetComponent<SmoothFollow>().enabled ? "on" : "off") + ", mini view " + controller.cam.GetComponent<Camera>().rect.width.ToString(CultureInfo.InvariantCulture));
		Console.WriteLine("pinsetter: " + controller.machine1.transform.position);
		Console.WriteLine("buttons: " + string.Join(" ", new[] { controller.cambtn, controller.changeball, controller.ballselection }.Where(b => b.activeSelf).Select(b => b.name)));
		Console.WriteLine("pins standing: " + string.Join(" ", Enumerable.Range(1, 10).Where(i => find("pin" + i) is GameObject pin && pin.transform.up.y > 0.5f)));
	}

	static void unload ()
	{
		foreach (GameObject g in GameObject.scene.ToList())
			UnityEngine.Object.Destroy(g);
	}

	static GameObject place (string name, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	/// <summary>The game scene, as the Unity scene holds it, with Controller's Inspector values.</summary>
	static void load ()
	{
		unload();
		Console.WriteLine("level: " + sceneName + " loads");
		Application.loadedLevelName = sceneName;
		// The prefabs are assets: they are built first and left out of the scene.
		GameObject ball_pre = place("ball", -805, 10, -1050);
		ball_pre.AddComponent<Rigidbody>().mass = 14;
		ball_pre.AddComponent<Collider>();
		ball_pre.AddComponent<BowlingBall>();
		GameObject pin_pre = new GameObject("rack");
		for (int i = 1; i <= 10; i++) {
			GameObject pin = new GameObject("pin" + i);
			pin.AddComponent<Rigidbody>();
			pin.AddComponent<Collider>();
			pin.transform.SetParent(pin_pre.transform);
		}
		GameObject.scene.Clear();

		GameObject main = place("Main Camera", -817, 95, -1180);
		main.tag = "MainCamera";
		main.transform.rotation = Quaternion.Euler(5, 0, 0);
		main.AddComponent<Camera>();
		main.AddComponent<AudioSource>();
		main.AddComponent<SmoothFollow>();
		Controller c = main.AddComponent<Controller>();
		foreach (FieldInfo field in typeof(Controller).GetFields())
			if (placeholder(field.FieldType, field.Name) is object value)
				field.SetValue(c, value);
		c.ball_pre = ball_pre;
		c.pin_pre = pin_pre;
		c.cam = new GameObject("mini camera");
		c.cam.AddComponent<Camera>().rect = new Rect(0.1f, 0.1f, 0.2f, 0.2f);
		c.cube = place("cube", -804, 0, 1186);
		c.emptypoint = place("emptypoint", -805, 0, 1100);
		c.finalpos = place("finalpos", -805, 0, 1250);
		c.machine1 = place("machine1", -804, 151, 1193);
		c.machine2 = place("machine2", -804, 151, 1193);
		c.ballselection = new GameObject("ballselection");
		c.ballselection.SetActive(false);
		c.changeball = new GameObject("changeball");
		c.cambtn = new GameObject("cambtn");
		c._aiRangeValue = 0.1f;
		place("end", -805, 0, 1300).AddComponent<Collider>();
		GameObject music = new GameObject("music");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicToggle>();
	}

	/// <summary>A blank, named placeholder for an art, sound or style field.</summary>
	static object placeholder (Type type, string name)
	{
		if (type == typeof(Texture[]))
			return Enumerable.Range(0, 10).Select(i => placeholder(typeof(Texture), name + i)).Cast<Texture>().ToArray();
		if (type == typeof(GUIStyle))
			return new GUIStyle { name = name };
		if (type != typeof(Texture) && type != typeof(Texture2D) && type != typeof(AudioClip) && type != typeof(Material))
			return null;
		UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
		asset.name = name;
		if (asset is Texture texture) {
			texture.width = 400;
			texture.height = 200;
		}
		return asset;
	}
}
