// The host's part: the engine would load these scenes from its files and run the frames; here they are built
// in code, and a player drives the truck, moving the bodies as the engine's physics would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// Seconds per stepped frame, so Run(1) takes about fifty steps.
	/// </summary>
	public const float Frame = 0.02f;
	/// <summary>
	/// At 9 apart along z, the truck's trigger (12 long) still overlaps the trailer's box (10
	/// long), since 2×9 &lt; 12+10. Drive subtracts it to keep a hitched trailer behind the truck.
	/// </summary>
	public static readonly Vector3 Hitch = new Vector3(0, 0, 9);	// from the trailer to the truck

	public static void Register() {
		Host.scenes["MainMenu"] = MainMenu;
		// An empty scene that exists only so that loads by this name find a builder.
		Host.scenes["SelectLevel"] = () => { };
		// The copy into level gives each lambda its own number; the shared loop variable alone
		// would hold 10 by the time any lambda runs.
		for (int n = 1; n <= 9; n++) {
			int level = n;
			Host.scenes["Level_" + n] = () => Level(level);
		}
	}

	public static void Run(float seconds) {
		// Steps whole frames until the summed time reaches seconds, so any span above zero but
		// below Frame still runs one frame.
		for (float t = 0; t < seconds; t += Frame) Host.Step(Frame);
	}

	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged") {
		GameObject o = new GameObject(name) { tag = tag };
		if (parent) o.transform.parent = parent.transform;
		return o;
	}

	static GameObject Box(GameObject o, Vector3 position, Vector3 size, bool trigger) {
		o.transform.position = position;
		o.transform.localScale = size;
		o.AddComponent<BoxCollider>().isTrigger = trigger;
		return o;
	}

	// The inspector's values of a private [SerializeField] field.
	static void Serialize(object script, string field, object value) {
		// Looks only at instance fields declared on the script's own class. A wrong name makes
		// GetField return null, and SetValue then throws.
		script.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(script, value);
	}

	static void MainMenu() {
		Make("menu").AddComponent<levelMainMenu>();
		GameObject truck = Make("menuTruck");
		truck.AddComponent<rotateMenuTruck>()._speed = 30;
		// Eight vertices with no colours yet, for setVtxColor to paint.
		truck.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[8] };
		truck.AddComponent<setVtxColor>()._color = new Color32(255, 0, 0, 255);
		Make("play").AddComponent<goToLevelList>();
	}

	static void Level(int n) {
		Make("MapObj").AddComponent<updateLevel>().levelID = n;
		GameObject canvas = Make("Canvas");
		// controlGUI sits between Canvas and lifePanel, so the path to the icons is
		// Canvas/controlGUI/lifePanel.
		GameObject lifePanel = Make("lifePanel", Make("controlGUI", canvas));
		GameObject levelMenu = Make("levelMenu", canvas);
		Make("Time", lifePanel).AddComponent<Text>();
		Make("textComplete", levelMenu).AddComponent<Text>();
		// Three life icons and three star images named Piston1 to Piston3. Main counts the yellow
		// Piston images as stars.
		for (int i = 1; i <= 3; i++) {
			Make("life" + i, lifePanel).AddComponent<Image>();
			Make("Piston" + i, levelMenu).AddComponent<Image>();
		}

		// The truck: its own box is the trigger of the hitch's reach.
		GameObject truck = Box(Make("truck", null, "Player"), new Vector3(0, 0, 0), new Vector3(3, 3, 12), true);
		truck.AddComponent<Rigidbody>();
		truck.AddComponent<levelTiming>()._time = new float[] { 20, 20, 30, 30, 40, 40, 40, 40, 40 };
		// The solid collider is smaller than the trigger. Its attachedRigidbody is the truck's, so
		// the host never pairs it with the truck's own trigger.
		Box(Make("collider", truck, "PlayerCollider"), new Vector3(0, 0, 0), new Vector3(2, 2, 6), false);
		truck.AddComponent<truckControll>().cargoFlares = new[] { Make("flare1", truck), Make("flare2", truck) };

		// Level 9 gets two bays, levels 5 and 6 get one, and the rest get none. For example, n = 9
		// places trailers at (0,0,-9) and (40,0,-9) and bays at x = -20 and -40.
		int bays = n == 9 ? 2 : n == 5 || n == 6 ? 1 : 0;
		// Math.Max keeps at least one trailer on levels without bays.
		for (int i = 0; i < Math.Max(bays, 1); i++) {
			Trailer(new Vector3(40 * i, 0, 0) - Hitch);
		}
		for (int i = 0; i < bays; i++) {
			// A 4×5×14 bay has room to hold the 2×2×10 trailer whole.
			GameObject bay = Box(Make("bay" + i, null, "trailerParking"), new Vector3(-20 * (i + 1), 0, 0), new Vector3(4, 5, 14), true);
			Make("mesh", bay).AddComponent<MeshRenderer>();
			bay.AddComponent<trailerParking>();
		}
		Box(Make("wall", null, "levelCollider"), new Vector3(30, 0, 30), new Vector3(2, 5, 2), false);
		GameObject finish = Box(Make("finish", null, "finishTriggerTag"), new Vector3(0, 0, 60), new Vector3(10, 5, 20), true);
		Make("mesh", finish);
		triggerFinish finishScr = finish.AddComponent<triggerFinish>();
		// Only levels without bays set checkTrailer.
		finishScr.checkTrailer = bays == 0;
		finishScr._scaleSpeed = 3;
		if (n == 9) {
			Make("level9").AddComponent<level9>().time = 90;
			Make("pointArrow1").AddComponent<pointArrow>();
		}
	}

	static void Trailer(Vector3 position) {
		GameObject trailer = Box(Make("trailer", null, "Trailer"), position, new Vector3(2, 2, 10), false);
		trailer.AddComponent<Rigidbody>();
		trailer.AddComponent<ConfigurableJoint>();
		Make("body", Make("Meshes", trailer)).AddComponent<MeshRenderer>().transform.localScale = new Vector3(2, 2, 10);
		GameObject feet = Make("feet", trailer);
		feet.transform.localPosition = new Vector3(0, 0.5f, 4);
		trailerControll trailerScr = trailer.AddComponent<trailerControll>();
		trailerScr.feetOffset = 0.5f;
		trailerScr.jointAnchorPosition = new Vector3(0, 1, -4);
		Serialize(trailerScr, "feetMesh", feet.transform);
		Serialize(trailerScr, "wheelCollider", Enumerable.Range(1, 6).Select(i => Make("wheelCollider" + i, trailer).AddComponent<WheelCollider>()).ToArray());
		Serialize(trailerScr, "wheelMesh", Enumerable.Range(1, 6).Select(i => Make("wheel" + i, trailer)).ToArray());
	}

	// As the engine's physics would: the truck goes there and stops, the hitched trailer follows.
	public static void Drive(truckControll truck, Vector3 to) {
		// The trailer is moved before any frame runs, so both bodies arrive together. A trailer
		// that is not hitched stays where it is.
		if (truck.trailerConnect) truck._connectedTrailer.transform.position = to - Hitch;
		truck.transform.position = to;
		// The frames let the host send the trigger and collision messages for the new place.
		Run(0.1f);
	}

	// Hitches each trailer, parks it in its bay and releases it where the level has bays, then stops in the finish zone.
	public static void Play() {
		truckControll truck = GameObject.FindGameObjectWithTag("Player").GetComponent<truckControll>();
		GameObject[] bays = GameObject.FindGameObjectsWithTag("trailerParking");
		foreach (GameObject trailer in GameObject.FindGameObjectsWithTag("Trailer")) {
			// Reverse to back onto the trailer, then forward once it is hitched.
			truck.SetGear(0);
			Drive(truck, trailer.transform.position + Hitch);
			truck.ConnectTrailer();
			Run(0.1f);
			truck.SetGear(1);
			// The first bay not yet taken. On levels without bays this is null, and the trailer
			// stays hitched for the finish.
			GameObject bay = bays.FirstOrDefault(b => !b.GetComponent<trailerParking>().isNotEmpty);
			if (bay) {
				Drive(truck, bay.transform.position + Hitch);
				// The trailer stands in the bay for over a second before the release press.
				Run(1.1f);
				truck.ConnectTrailer();
				Run(0.1f);
			}
		}
		// Velocity is never set here, so the truck stops at the finish with speed zero.
		Drive(truck, GameObject.FindGameObjectWithTag("finishTriggerTag").transform.position);
	}

	public static void Main(string[] args) {
		// A number outside 1 to 9 has no registered scene, and loading it fails when the frame
		// ends.
		int n = int.Parse(args[0]);
		Register();
		Host.Load("MainMenu");
		Run(0.5f);
		// The next frame loads the empty SelectLevel scene; the LoadLevel call below stands for
		// the button there.
		GameObject.Find("play").GetComponent<goToLevelList>().OnPointerClick(null);
		Run(Frame);
		Application.LoadLevel("Level_" + n);	// the level list's button
		Run(3);
		Play();

		updateLevel level = GameObject.Find("MapObj").GetComponent<updateLevel>();
		Transform levelMenu = GameObject.Find("Canvas").transform.Find("levelMenu");
		// Stars are the Piston images left yellow.
		Console.WriteLine(Application.loadedLevelName + ": time " + level._textTime.text + ", lives " + level._life
			+ ", bays occupied " + GameObject.FindGameObjectsWithTag("trailerParking").Count(b => b.GetComponent<trailerParking>().isNotEmpty)
			+ ", stars " + Enumerable.Range(1, 3).Count(i => levelMenu.Find("Piston" + i).GetComponent<Image>().color.Equals(Color.yellow))
			+ ", best " + PlayerPrefs.GetInt("level_" + n) + ", end menu shown " + levelMenu.gameObject.activeSelf + ", paused " + (Time.timeScale == 0));
		level.nextLevel();
		Run(Frame);
		Console.WriteLine("next level button: " + Application.loadedLevelName);
	}
}
