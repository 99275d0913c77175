// The start: builds the named scene's GameObjects in code, as its scene file would, then runs the
// commands that standard input gives, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The type imports in Program.cs sit above this line, so it takes no overview.
/// </summary>
public static class Program
{
	/// <summary>
	/// Maps each scene name, as given in the first argument, to the code that builds it.
	/// Engine.LoadScene runs the builder while building is set, so each component's Awake waits
	/// until the whole scene exists. Fields assigned right after AddComponent are therefore in
	/// place when Awake runs.
	/// </summary>
	static Dictionary<string, Action> scenes = new Dictionary<string, Action>
	{
		{ "CSharpEvents", () => new GameObject("CSharpEvents").AddComponent<CSharpEvents>() },
		{ "PlayerBehaviour", () => new GameObject("player").AddComponent<PlayerBehaviour>().limitSpace = new Vector2(5, 3) },
		{ "game", game },
		{ "over", () => new GameObject("gameover").AddComponent<gameover>() },
		{ "FluidLayouts", () => overlay("Camera").AddComponent<FluidLayouts>() },
		{ "ARPanel", arPanel },
		{ "MemoryManagement", () => new GameObject("MemoryManagement").AddComponent<MemoryManagementMainBehaviour>() },
		{ "AdvancedKeyboardInput", () => overlay("Camera").AddComponent<AdvancedKeyboardInput>() },
		{ "TouchInput", () => overlay("Camera").AddComponent<TouchInputExample>() },
		{ "BMFontReaderExample", () => camera().AddComponent<BMFontReaderExample>().bmFonts = fonts() },
		{ "ProgramaticTextFields", programaticTextFields },
		{ "Scale9", scale9 },
		{ "AssetBundle", () => overlay("Camera").AddComponent<AssetBundleExample>() },
	};

	static void game()
	{
		GameObject go = new GameObject("player");
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<player>().velocidade = 3;

		go = new GameObject("fundo");
		go.AddComponent<Renderer>();
		go.AddComponent<moveOffset>().velocidade = 0.5f;

		// The prefab asset stays out of the scene; rocks respawn as its clones.
		GameObject prefab = rock();
		// Out of Engine.objects, the prefab gets no Awake, Start or Update, and neither Find nor
		// show reaches it, yet it can still be cloned.
		Engine.objects.Remove(prefab);
		// The prefab points at itself so that Instantiate, which copies public fields, hands the
		// same reference on to every clone.
		prefab.GetComponent<rocha>().rochaPrefab = prefab;
		go = rock();
		go.transform.position = new Vector3(8, -2, 0);
		go.GetComponent<rocha>().rochaPrefab = prefab;

		new GameObject("espinho") { tag = "espinho" }.AddComponent<Collider2D>();

		go = new GameObject("pontos");
		// The left side is evaluated first, so pontuacao is added before the Text it is given.
		go.AddComponent<pontuacao>().pontosTXT = go.AddComponent<Text>();
	}

	/// <summary>
	/// game calls this twice: once for the prefab and once for the rock placed at (8, -2, 0).
	/// </summary>
	static GameObject rock()
	{
		GameObject go = new GameObject("rocha") { tag = "rocha" };
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<Collider2D>();
		rocha r = go.AddComponent<rocha>();
		r.atritoMinimo = 1;
		r.atritoMaximo = 4;
		return go;
	}

	static void arPanel()
	{
		new GameObject("MainLight").AddComponent<Light>();
		GameObject player = new GameObject("player");
		player.transform.position = new Vector3(0, 0, 3);
		Collider bounds = new GameObject("bounds").AddComponent<Collider>();
		// Collider.bounds centres this on the origin, so with half the size either way it spans
		// (-10, -1, -10) to (10, 1, 10).
		bounds.size = new Vector3(20, 2, 20);
		GameObject panel = new GameObject("panel");
		// This is set after AddComponent yet still read by Awake, which loads the clip, because
		// Awake is held until the scene is built. The linkage is split at its last colon into swf
		// path and symbol.
		panel.AddComponent<MovieClipBehaviour>().linkage = "uniSWF/Examples/Extra examples/AR panel/swf/arPanel.swf:Panel";
		ARPanelControllerCS controller = panel.AddComponent<ARPanelControllerCS>();
		controller.player = player;
		controller.moveBounds = bounds;
	}

	static void programaticTextFields()
	{
		GameObject go = camera();
		go.AddComponent<BMFontsBehaviour>().bmFonts = fonts();
		go.AddComponent<ProgramaticTextFields>();
	}

	static void scale9()
	{
		Scale9ExampleBehaviour example = overlay("Scale9").AddComponent<Scale9ExampleBehaviour>();
		example.x = 220;
		example.y = 350;
		example.scaleX = 1;
		example.scaleY = 1;
	}

	static BMFontDefinition[] fonts()
	{
		BMFontDefinition font = new BMFontDefinition();
		font.fontName = "Times Bold";
		font.size = 64;
		// Read from the Assets folder next to the program. A missing file makes File.ReadAllText
		// throw, and the scene fails to build.
		font.fontAsset = new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "uniSWF/Examples/Extra examples/BMFont reader/fonts/TimesBold.xml")));
		font.textures = new Texture[] { new Texture() };
		return new[] { font };
	}

	static GameObject camera()
	{
		GameObject go = new GameObject("Camera");
		go.AddComponent<Camera>();
		return go;
	}

	static GameObject overlay(string name)
	{
		// Starts from a plain camera and renames it. The overlay behaviour's Awake makes it the
		// static instance, and its Update sends typed keys to the stage's focus.
		GameObject go = camera();
		go.name = name;
		go.AddComponent<MovieClipOverlayCameraBehaviour>();
		return go;
	}

	public static void Main(string[] args)
	{
		Engine.scenes = scenes;
		// args[0] must name a scene in the table. No argument throws IndexOutOfRangeException, and
		// an unknown name throws KeyNotFoundException from Engine.LoadScene.
		SceneManager.LoadScene(args[0]);
		string line;
		// Runs one command per line until standard input ends; time only moves on when a frames
		// command is given.
		while ((line = Console.ReadLine()) != null)
			run(line.Trim());
	}

	static void run(string line)
	{
		// Words are split on single spaces, and rest is everything after the first word. "set
		// player position 1 2" gives the words set, player, position, 1 and 2, and rest "player
		// position 1 2". A blank or unknown command matches no case and does nothing.
		string[] words = line.Split(' ');
		string rest = line.Substring(words[0].Length).Trim();
		// Read before the switch so that type and done act on the keyboard opened most recently.
		TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
		switch (words[0])
		{
			case "frames":
				// A count of zero or less runs no frame.
				for (int i = int.Parse(words[1]); i > 0; i--)
					Engine.Frame();
				break;
			case "click":
				// With no name, only the button flag is set. Engine.Frame clears it at the end of
				// the next frame, so GetMouseButtonDown(0) is true for that one frame.
				if (rest == "")
					Input.mouseButtonDown = true;
				else
					mouse(rest, MouseEvent.MOUSE_DOWN, MouseEvent.MOUSE_UP, MouseEvent.CLICK);
				break;
			case "down":
				mouse(rest, MouseEvent.MOUSE_DOWN);
				break;
			case "up":
				mouse(rest, MouseEvent.MOUSE_UP);
				break;
			case "over":
				mouse(rest, MouseEvent.MOUSE_ENTER);
				break;
			case "out":
				mouse(rest, MouseEvent.MOUSE_LEAVE);
				break;
			case "type":
				// Scripts and the overlay read this during the next frame, and it is cleared at
				// that frame's end. The open keyboard's text is replaced as well, while a closed
				// one keeps its text.
				Input.inputString = rest;
				if (keyboard != null && keyboard.active)
					keyboard.text = rest;
				break;
			case "done":
				if (keyboard != null)
				{
					keyboard.done = true;
					keyboard.active = false;
				}
				break;
			case "axis":
				// Needs both values; axes never set read 0 through GetAxis.
				Input.axes["Horizontal"] = number(words[1]);
				Input.axes["Vertical"] = number(words[2]);
				break;
			case "gui":
				// Moved to pressed just before the next OnGUI phase and cleared after it, so a
				// Button with exactly this label returns true in one frame only.
				GUILayout.press = rest;
				break;
			case "set":
				set(GameObject.Find(words[1]), words[2], words.Skip(3).Select(number).ToArray());
				break;
			case "send":
				// The optional fourth word names the object that the contact comes from.
				send(GameObject.Find(words[1]), words[2], words.Length > 3 ? GameObject.Find(words[3]) : null);
				break;
			case "show":
				show();
				break;
		}
	}

	static float number(string text)
	{
		// The invariant culture makes "0.5" parse the same under any system locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static IEnumerable<Stage> stages()
	{
		// Yields one stage per MovieClipBehaviour, in scene order and then component order; mouse
		// uses the first stage that holds the named object.
		return Engine.objects.SelectMany(o => o.components).OfType<MovieClipBehaviour>().Select(b => b.stage);
	}

	/// <summary>
	/// The object of that name that the mouse can reach, as the runtime's hit test would allow.
	/// </summary>
	static DisplayObject find(DisplayObject o, string name)
	{
		if (o.name == name && o.mouseEnabled)
			return o;
		// An object whose name differs, or that ignores the mouse, is still searched through
		// unless its children are shut off. The search is depth first, and the first match in
		// child order wins.
		DisplayObjectContainer container = o as DisplayObjectContainer;
		if (container == null || !container.mouseChildrenEnabled)
			return null;
		return container.children.Select(c => find(c, name)).FirstOrDefault(c => c != null);
	}

	static void mouse(string name, params string[] types)
	{
		DisplayObject target = stages().Select(s => find(s, name)).FirstOrDefault(o => o != null);
		if (target == null)
		{
			Console.WriteLine("No display object " + name);
			return;
		}
		TextField field = target as TextField;
		// Only click, which fires several events, moves focus: onto the target if it is an input
		// text field, else away from any field. down, up, over and out leave focus as it is.
		if (types.Length > 1)
			target.stage.focus = field != null && field.type == TextFieldType.INPUT ? target : null;
		// Events go in the order given, so for click it is down, up, then click. Each one bubbles
		// up through the parents if the event says so.
		foreach (string type in types)
			target.fireEvent(new MouseEvent(type));
	}

	static void set(GameObject go, string member, float[] values)
	{
		// The count of numbers picks the type: three give a Vector3, two a Vector2, and any other
		// count just the first number.
		object value = values.Length == 3 ? new Vector3(values[0], values[1], values[2]) : values.Length == 2 ? (object)new Vector2(values[0], values[1]) : values[0];
		foreach (Component c in go.components)
		{
			// GetMember finds public members only. A component without the name is skipped, and if
			// none has it, nothing is set. Transform comes first, so "set rocha position 8 -2 0"
			// moves the placed rock.
			MemberInfo m = c.GetType().GetMember(member).FirstOrDefault();
			FieldInfo field = m as FieldInfo;
			PropertyInfo property = m as PropertyInfo;
			if (field != null)
				field.SetValue(c, Convert.ChangeType(value, field.FieldType));
			else if (property != null)
				property.SetValue(c, Convert.ChangeType(value, property.PropertyType));
			else
				continue;
			return;
		}
	}

	static void send(GameObject go, string message, GameObject other)
	{
		// OnCollision messages get a Collision2D carrying the other object, any other message gets
		// the other object's Collider2D, and with no other object the argument is null. "send
		// player OnTriggerEnter2D espinho" passes espinho's collider.
		object contact = other == null ? null : message.StartsWith("OnCollision") ? new Collision2D { gameObject = other } : (object)other.GetComponent<Collider2D>();
		go.SendMessage(message, contact);
	}

	static void show()
	{
		foreach (GameObject go in Engine.objects)
		{
			Console.WriteLine(go.name + " " + go.transform.position);
			// Skip(1) leaves out the Transform, which the GameObject constructor adds first and
			// whose position is printed above.
			foreach (Component c in go.components.Skip(1))
			{
				Console.WriteLine("  " + c);
				MovieClipBehaviour behaviour = c as MovieClipBehaviour;
				if (behaviour != null)
					print(behaviour.stage, "    ");
			}
		}
		TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
		if (keyboard != null)
			Console.WriteLine("Keyboard \"" + keyboard.text + "\"" + (keyboard.active ? " open" : " closed"));
		// Lists what the last OnGUI phase drew; Engine.Frame empties the list before each OnGUI.
		Console.WriteLine("GUI: " + string.Join(" | ", GUILayout.shown));
	}

	static void print(DisplayObject o, string indent)
	{
		// Prints in pre-order, with two more spaces for each level deeper.
		Console.WriteLine(indent + o);
		DisplayObjectContainer container = o as DisplayObjectContainer;
		if (container != null)
			foreach (DisplayObject child in container.children)
				print(child, indent + "  ");
	}
}
