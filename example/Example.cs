// The host's part of the engine, which loads the game's scripts from the menu scene: it builds that
// scene in code, as the scene file would hold it, runs frames and takes typed clicks.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
	/// <summary>
	/// Each frame advances game time by a thirtieth of a second, and "wait" splits its seconds into
	/// frames of this length.
	/// </summary>
	public const float FRAME_SECONDS = 1f / 30;

	public static MenuManager BuildScene()
	{
		// Destroys every object not kept across loads, so a repeated build starts from an empty
		// scene apart from singletons made by Singletone.
		PlayerLoop.Clear ();

		// Every UI field sits on a GameObject named after it. Panels and pop-ups start hidden until
		// the menu shows them.
		MenuManager menu = new GameObject ("MenuManager").AddComponent<MenuManager> ();
		// The open generic AddComponent<T>, closed over each field's type by MakeGenericMethod
		// below.
		MethodInfo addComponent = typeof(GameObject).GetMethod ("AddComponent");
		// Only public instance fields declared by MenuManager itself are filled. Fields of any
		// other type, such as lists, keep their initial values.
		foreach (FieldInfo field in typeof(MenuManager).GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			if (field.FieldType == typeof(GameObject)) {
				GameObject panel = new GameObject (field.Name);
				panel.SetActive (false);
				field.SetValue (menu, panel);
			} else if (typeof(Component).IsAssignableFrom (field.FieldType)) {
				// The holder is active, so AddComponent wakes the new component at once.
				GameObject holder = new GameObject (field.Name);
				field.SetValue (menu, addComponent.MakeGenericMethod (field.FieldType).Invoke (holder, null));
			}
		}

		// Falcon costs 0, starts unlocked and bought, has every stat at 0.4, three colours and two
		// upgrade levels costing 30 and 60.
		menu.menuVehicles.Add (Vehicle ("Falcon", 0, true, true, 0.4f, new[] { "Red", "Blue", "Black" }, 30, 60));
		menu.menuVehicles.Add (Vehicle ("Viper", 80, true, false, 0.5f, new[] { "Green", "White" }, 50, 100));
		menu.menuVehicles.Add (Vehicle ("Thunder", 500, false, false, 0.7f, new[] { "Gold", "Silver" }, 200, 400));

		menu.raceTracks.Add (new MenuManager.RaceTracks { trackName = "Harbor", raceType = RaceManager.RaceType.Circuit, trackImage = new Sprite ("Harbor"), sceneName = "HarborScene", unlocked = true });
		menu.raceTracks.Add (new MenuManager.RaceTracks { trackName = "Canyon", raceType = RaceManager.RaceType.SpeedTrap, trackImage = new Sprite ("Canyon"), sceneName = "CanyonScene", unlocked = false });

		// One description for each RaceType value, so every race type has a text.
		foreach (RaceManager.RaceType type in Enum.GetValues (typeof(RaceManager.RaceType))) {
			menu.descriptions.Add (new MenuManager.DescriptionType { TypeName = type, descriptionText = "How a " + type + " race is won." });
		}

		// The story's lists are filled before its Awake runs, as the scene file's are.
		GameObject storyObject = new GameObject ("StoryManager");
		// Kept inactive so that StoryManager's Awake, which reads storyList.Count, waits for
		// SetActive(true) below, after both lists are filled.
		storyObject.SetActive (false);
		StoryManager story = storyObject.AddComponent<StoryManager> ();
		story.storyList.Add (Story ("Harbor Cup", "Win the circuit at the harbor.", 0, RaceManager.RaceType.Circuit, 200, "Thunder", "Canyon"));
		story.storyList.Add (Story ("Canyon Final", "Win the checkpoints race in the canyon.", 1, RaceManager.RaceType.Checkpoints, 500, "Thunder", ""));
		story.rivalList.Add (new StoryManager.Rival { openingRivalText = "You won't see my back wheel.", imageRival = new Sprite ("RivalOne") });
		story.rivalList.Add (new StoryManager.Rival { openingRivalText = "This road is mine.", imageRival = new Sprite ("RivalTwo") });
		storyObject.SetActive (true);

		GameObject soundObject = new GameObject ("SoundManager");
		SoundManager sound = soundObject.AddComponent<SoundManager> ();
		// PlaySound plays through this source, added on the same object.
		sound.audioSource = soundObject.AddComponent<AudioSource> ();
		// "Button" is the only sound, so PlaySound with any other name plays nothing.
		sound.sounds.Add (new SoundManager.Sound { name = "Button", clip = new AudioClip ("Button") });

		return menu;
	}

	/// <summary>
	/// All four stats share one value, and level i of the upgrades raises them by 0.1 × (i + 1).
	/// Viper, at 0.5 with prices 50 and 100, gets levels of 0.6 and 0.7.
	/// </summary>
	static MenuManager.MenuVehicle Vehicle(string name, int price, bool unlocked, bool bought, float stat, string[] colors, params int[] upgradePrices)
	{
		MenuManager.MenuVehicle vehicle = new MenuManager.MenuVehicle {
			name = name, vehicle = new GameObject (name), resourceName = name, price = price, unlocked = unlocked, bought = bought,
			topSpeed = stat, acceleration = stat, handling = stat, braking = stat, bodyMaterial = new Material ()
		};
		foreach (string color in colors) {
			vehicle.vehicleColors.Add (new Texture (color));
		}
		for (int i = 0; i < upgradePrices.Length; i++) {
			float upgraded = stat + 0.1f * (i + 1);
			vehicle.upgradeLevels.Add (new MenuManager.UpgradeLevels { topSpeed = upgraded, acceleration = upgraded, handling = upgraded, braking = upgraded, price = upgradePrices [i] });
		}
		return vehicle;
	}

	/// <summary>
	/// Each entry gets a single reward and a sprite named after the entry.
	/// </summary>
	static StoryManager.Story Story(string name, string description, int track, RaceManager.RaceType type, int money, string car, string trackUnlock)
	{
		StoryManager.Story entry = new StoryManager.Story { name = name, descriptionTrackText = description, imageLevel = new Sprite (name), selectedTrack = track, raceType = type };
		entry.rewards.Add (new StoryManager.Reward { currency = money, carUnlock = car, trackUnlock = trackUnlock });
		return entry;
	}

	// One typed line: a public method of MenuManager with its arguments, as a button's click calls
	// it, or key, set, wait or show.
	public static void Command(MenuManager menu, string line)
	{
		// Runs of spaces count as one separator, so a blank line does nothing.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		switch (words [0]) {
		case "show":
			Show (menu);
			return;
		case "key":
			// PressKey only stores the key. The next RunFrame, which Main runs after every
			// command, exposes it to Input for that one frame.
			PlayerLoop.PressKey ((KeyCode)Enum.Parse (typeof(KeyCode), words [1]));
			return;
		case "wait":
			// The limit is parsed again on each pass. For "wait 0.05", waited is 0 and then 0.033,
			// both below the limit, so two frames run; the next value, 0.067, ends the loop.
			for (float waited = 0; waited < float.Parse (words [1], CultureInfo.InvariantCulture); waited += FRAME_SECONDS) {
				PlayerLoop.RunFrame (FRAME_SECONDS);
			}
			return;
		case "set":
			// An unknown field name makes GetField return null, so GetValue throws, and Main
			// prints the error.
			object widget = typeof(MenuManager).GetField (words [1]).GetValue (menu);
			// The value is the rest of the line after the field name, so an InputField's text may
			// contain spaces.
			string value = line.Substring (line.IndexOf (words [1]) + words [1].Length).Trim ();
			if (widget is InputField) {
				((InputField)widget).text = value;
			} else if (widget is Slider) {
				((Slider)widget).value = float.Parse (value, CultureInfo.InvariantCulture);
			} else if (widget is Toggle) {
				((Toggle)widget).isOn = bool.Parse (value);
			} else {
				Console.WriteLine (words [1] + " is not an InputField, Slider or Toggle");
			}
			return;
		}
		// Any other first word is looked up as a public instance method declared on MenuManager
		// with exactly as many parameters as words follow. The first match is invoked.
		foreach (MethodInfo method in typeof(MenuManager).GetMethods (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			ParameterInfo[] parameters = method.GetParameters ();
			if (method.Name == words [0] && parameters.Length == words.Length - 1) {
				object[] arguments = new object[parameters.Length];
				for (int i = 0; i < parameters.Length; i++) {
					// Each word is converted to its parameter's type in the invariant culture, so
					// "2" becomes the int 2 and "0.5" the float 0.5.
					arguments [i] = Convert.ChangeType (words [i + 1], parameters [i].ParameterType, CultureInfo.InvariantCulture);
				}
				method.Invoke (menu, arguments);
				return;
			}
		}
		// Reached when no method name matches or the number of arguments differs.
		Console.WriteLine ("Unknown command: " + line);
	}

	// The screen: the menu state, then a line for each UI field of MenuManager, then the vehicles.
	static void Show(MenuManager menu)
	{
		Console.WriteLine ("menuState " + menu.menuState);
		foreach (FieldInfo field in typeof(MenuManager).GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			object value = field.GetValue (menu);
			// Widgets are shown through their own GameObject and panels directly. Fields of other
			// types give null and are skipped.
			GameObject gameObject = value is Component ? ((Component)value).gameObject : value as GameObject;
			if (gameObject != null) {
				Console.WriteLine ("  " + field.Name + (gameObject.activeSelf ? " active " : " inactive ") + Shows (value));
			}
		}
		foreach (MenuManager.MenuVehicle vehicle in menu.menuVehicles) {
			Console.WriteLine ("  vehicle " + vehicle.name + (vehicle.vehicle.activeSelf ? " active" : " inactive") + " texture=" + vehicle.bodyMaterial.mainTexture.name);
		}
	}

	/// <summary>
	/// The checks run in order. Any other value, such as a panel's GameObject, adds nothing after
	/// its active state.
	/// </summary>
	static string Shows(object widget)
	{
		if (widget is Text) {
			return "text=\"" + ((Text)widget).text + "\"";
		}
		if (widget is Image) {
			Image image = (Image)widget;
			// The sprite reads "none" when it is unset or destroyed, through Object's conversion
			// to bool.
			return "enabled=" + image.enabled + " fill=" + image.fillAmount.ToString ("0.00", CultureInfo.InvariantCulture) + " sprite=" + (image.sprite ? image.sprite.name : "none");
		}
		if (widget is Button) {
			return "interactable=" + ((Button)widget).interactable;
		}
		if (widget is Slider) {
			return "value=" + ((Slider)widget).value.ToString (CultureInfo.InvariantCulture);
		}
		if (widget is Toggle) {
			return "isOn=" + ((Toggle)widget).isOn;
		}
		if (widget is InputField) {
			return "text=\"" + ((InputField)widget).text + "\"";
		}
		return string.Empty;
	}

	static void Main()
	{
		MenuManager menu = BuildScene ();
		// One frame before any input, so that Start runs on every live behaviour.
		PlayerLoop.RunFrame (FRAME_SECONDS);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			try {
				Command (menu, line);
			} catch (Exception e) {
				// Methods invoked by reflection wrap their exceptions in
				// TargetInvocationException, so the inner message is printed. The loop keeps
				// reading lines.
				Console.WriteLine ("Error: " + (e.InnerException ?? e).Message);
			}
			// Each typed line is followed by a frame, so keys, coroutines and scene loads move on.
			PlayerLoop.RunFrame (FRAME_SECONDS);
		}
	}
}
