// A plain stand-in of the Unity engine (not the engine): the smallest host that runs the scripts.
// It keeps the list of scenes by name, loads one, and steps frames: Start, FixedUpdate, the physics
// messages of overlapping colliders, Update and Invoke, as the engine calls them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		// Each scene's builder makes its objects, as the engine loads them from the scene's file.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour script, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		internal static string loadedLevel, levelToLoad;

		public static void Load(string level) {
			objects.Clear();
			invokes.Clear();
			contacts.Clear();
			loadedLevel = level;
			scenes[level]();
		}

		public static void Step(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour script in Scripts()) {
				if (!script.started && script.isActiveAndEnabled) {
					script.started = true;
					Send(script, "Start");
				}
			}
			if (Time.timeScale > 0) {
				// One FixedUpdate a step, whatever its length; Unity runs it zero or more times a
				// frame at a fixed interval.
				foreach (MonoBehaviour script in Scripts()) Send(script, "FixedUpdate");
				Physics();
			}
			// No LateUpdate pass follows, unlike Unity.
			foreach (MonoBehaviour script in Scripts()) Send(script, "Update");
			foreach (var call in invokes.Where(i => i.time <= Time.time).ToList()) {
				invokes.Remove(call);
				Send(call.script, call.method);
			}
			// A scene asked for during the frame loads at its end, as in the engine.
			if (levelToLoad != null) {
				string level = levelToLoad;
				levelToLoad = null;
				Load(level);
			}
		}

		private static List<MonoBehaviour> Scripts() {
			return GameObject.Active().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		// Calls the script's own method of that name, private or public, on an active and enabled script.
		internal static void Send(Component component, string method, object argument = null) {
			if (component is MonoBehaviour script && script.isActiveAndEnabled) {
				MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				m?.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { argument });
			}
		}

		// Colliders of different bodies that overlap: a trigger among them gives OnTrigger..., else OnCollision...
		// Each message goes to the collider's object and to that of its Rigidbody.
		private static void Physics() {
			List<Collider> colliders = GameObject.Active().SelectMany(o => o.components).OfType<Collider>().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (a.attachedRigidbody != b.attachedRigidbody && a.bounds.Intersects(b.bounds)) now.Add((a, b));
				}
			}
			foreach (var pair in contacts.Where(p => !now.Contains(p))) Message(pair, "Exit");
			foreach (var pair in now) Message(pair, contacts.Contains(pair) ? "Stay" : "Enter");
			contacts = now;
		}

		private static void Message((Collider a, Collider b) pair, string phase) {
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) }) {
				object argument = trigger ? (object)other : new Collision { collider = other };
				foreach (GameObject target in new[] { self.gameObject, self.attachedRigidbody?.gameObject }.Where(o => o).Distinct()) {
					foreach (Component script in target.components.ToList()) {
						Send(script, (trigger ? "OnTrigger" : "OnCollision") + phase, argument);
					}
				}
			}
		}
	}

	public static class Application {
		public static string loadedLevelName {
			get { return Host.loadedLevel; }
		}

		// The machine's culture, named as the engine names languages.
		public static SystemLanguage systemLanguage {
			get {
				string language = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
				// A culture whose English name is not a member below, such as German, gives
				// Unknown here; Unity reports that language.
				return Enum.TryParse(language, out SystemLanguage value) ? value : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(string name) {
			Host.levelToLoad = name;
		}

		public static bool CanStreamedLevelBeLoaded(string name) {
			return Host.scenes.ContainsKey(name);
		}
	}

	public enum SystemLanguage { English, Russian, Unknown }

	// Kept in memory for the run.
	public static class PlayerPrefs {
		private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key) {
			return ints.TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value) {
			ints[key] = value;
		}

		public static void DeleteAll() {
			ints.Clear();
		}
	}
}
