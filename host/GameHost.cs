using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host {

	/// <summary>
	/// Does the engine's part around the stand-in: sets paths, registers scenes and prefabs, boots
	/// the game in Unity's order and runs typed commands (click, tap, wait, scene, show).
	/// </summary>
	public static class GameHost {

		public const string Usage =
			"commands:\n" +
			"  click <name|path>  press a button (or flip a toggle) by object name, or by a path where names repeat\n" +
			"                     (\"LevelButtons/2\": a parent's name, then a child's name or 1-based index)\n" +
			"  tap <x> <z>        press the mouse on the map at world position (x, 0, z) for one frame\n" +
			"  set <name> <value> type into an input field, or pick a dropdown's option (its text or 0-based index)\n" +
			"  wait <seconds>     let that much game time pass\n" +
			"  scene <name>       open a scene directly, as the editor plays it\n" +
			"  show               the scene name, the visible texts, the buttons ([name] label) and toggles (on/off)\n" +
			"  help               this text\n" +
			"  quit               end";

		const int MaxLoadFrames = 600;
		static bool registered = false;

		public static void Setup(string persistentDataPath) {
			Application.dataPath = _FindAssetsFolder();
			Directory.CreateDirectory(persistentDataPath);
			Application.persistentDataPath = persistentDataPath;
			if (!registered) {
				Scenes.RegisterAll();
				Prefabs.RegisterAll();
				registered = true;
			}
			Engine.Reset();
		}

		/// <summary>
		/// BeforeSceneLoad methods, the first scene (loaded at once, as the engine loads it), then
		/// AfterSceneLoad and plain ones (whose default type is AfterSceneLoad), then frames. Loads
		/// the methods ask for (Utility; Loading when Startup resumes a saved game) happen in the
		/// next frame, as in Unity.
		/// </summary>
		public static void Boot() {
			var methods = new List<(MethodInfo method, RuntimeInitializeLoadType type)>();
			foreach (Type type in typeof(Constant).Assembly.GetTypes()) {
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					var attribute = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
					if (attribute != null) {
						methods.Add((method, attribute.loadType));
					}
				}
			}
			foreach (var entry in methods.Where(m => m.type != RuntimeInitializeLoadType.AfterSceneLoad)) {
				entry.method.Invoke(null, null);
			}
			SceneManager.LoadSceneNow("MainMenu");
			foreach (var entry in methods.Where(m => m.type == RuntimeInitializeLoadType.AfterSceneLoad)) {
				entry.method.Invoke(null, null);
			}
			_Settle();
		}

		public static string Execute(string command) {
			string line = (command ?? string.Empty).Trim();
			if (line.Length == 0) {
				return string.Empty;
			}
			int space = line.IndexOf(' ');
			string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
			string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
			string before = _SceneName();
			try {
				switch (verb) {
					case "click":
						Click(arg);
						return "clicked " + arg + _SceneChange(before);
					case "tap":
						string[] xz = arg.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
						if (xz.Length != 2) {
							return "usage: tap <x> <z>";
						}
						Tap(_Number(xz[0]), _Number(xz[1]));
						return "tapped " + xz[0] + " " + xz[1] + _SceneChange(before);
					case "set":
						int gap = arg.IndexOf(' ');
						if (gap < 0) {
							return "usage: set <name> <value>";
						}
						Set(arg.Substring(0, gap), arg.Substring(gap + 1).Trim());
						return "set " + arg;
					case "wait":
						Engine.Wait(_Number(arg));
						_Settle();
						return "waited " + arg + "s" + _SceneChange(before);
					case "scene":
						SceneManager.LoadScene(arg);
						_Settle();
						return "scene " + _SceneName();
					case "show":
						return Show();
					case "help":
						return Usage;
					default:
						return "unknown command: " + verb + " (type help)";
				}
			} catch (Exception e) {
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				bool ours = inner.TargetSite != null && inner.TargetSite.DeclaringType == typeof(GameHost);
				return "error: " + (ours ? string.Empty : inner.GetType().Name + ": ") + inner.Message;
			}
		}

		/// <summary>
		/// Invokes the onClick of the one active, visible Button matching the name or path (or flips
		/// that Toggle), then steps until any scene load it started has finished.
		/// </summary>
		public static void Click(string nameOrPath) {
			string[] path = nameOrPath.Split('/').Select(s => s.Trim()).ToArray();
			List<Selectable> matches = _Buttons().Where(b => _Matches(b.transform, path, path.Length - 1)).ToList();
			if (matches.Count == 0) {
				throw new ArgumentException("no button \"" + nameOrPath + "\" on screen");
			}
			if (matches.Count > 1) {
				throw new ArgumentException("\"" + nameOrPath + "\" matches " + string.Join(", ", matches.Select(_Label)) + "; use one of those");
			}
			Selectable button = matches[0];
			if (!button.enabled || !button.interactable) {
				throw new InvalidOperationException(_Label(button) + " is not interactable");
			}
			if (button is Toggle toggle) {
				toggle.isOn = !toggle.isOn;
			} else {
				((Button)button).onClick.Invoke();
			}
			_Settle();
		}

		/// <summary>
		/// Types the value into the visible InputField of that name, or picks the option of the
		/// visible Dropdown of that name by its text or 0-based index.
		/// </summary>
		public static void Set(string name, string value) {
			InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => _Visible(f) && _Plain(f.gameObject.name) == name);
			if (field != null) {
				field.text = value;
				return;
			}
			Dropdown dropdown = UnityEngine.Object.FindObjectsOfType<Dropdown>().FirstOrDefault(d => _Visible(d) && _Plain(d.gameObject.name) == name);
			if (dropdown == null) {
				throw new ArgumentException("no input field or dropdown \"" + name + "\" on screen");
			}
			int index = dropdown.options.FindIndex(o => o.text == value);
			dropdown.value = index >= 0 ? index : int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static void Tap(float x, float z) {
			Camera camera = Camera.main;
			if (camera == null) {
				throw new InvalidOperationException("no main camera in this scene");
			}
			Input.SetMouseButtonDown(0, camera.WorldToScreenPoint(new Vector3(x, 0f, z)));
			Engine.Step();
			_Settle();
		}

		/// <summary>
		/// The active scene, each visible text or input field not on a button ("Name: text"), the
		/// stars shown, then each visible button or toggle as "[name] its texts", "on"/"off" for a
		/// toggle, "(off)" when it cannot be clicked. A level button's earned stars (its image
		/// "Star1".."Star3") show as "stars N".
		/// </summary>
		public static string Show() {
			var items = new List<(Component owner, string text)>();
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
				if (_Visible(text) && !string.IsNullOrEmpty(text.text)) {
					items.Add((text, _OneLine(text.text)));
				}
			}
			foreach (InputField field in UnityEngine.Object.FindObjectsOfType<InputField>()) {
				if (_Visible(field) && !string.IsNullOrEmpty(field.text)) {
					items.Add((field, _OneLine(field.text)));
				}
			}
			foreach (Dropdown dropdown in UnityEngine.Object.FindObjectsOfType<Dropdown>()) {
				if (_Visible(dropdown) && dropdown.options.Count > 0) {
					items.Add((dropdown, dropdown.options[dropdown.value].text));
				}
			}
			int stars = 0;
			foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>()) {
				Match star = Regex.Match(_Plain(image.gameObject.name), "^Star([1-3]?)$");
				if (!star.Success || !_Visible(image)) {
					continue;
				}
				if (_Owner(image.transform) != null) {
					items.Add((image, "stars " + (star.Groups[1].Value.Length > 0 ? star.Groups[1].Value : "1")));
				} else {
					stars++;
				}
			}
			var output = new StringBuilder("scene: " + _SceneName() + "\n");
			foreach (var item in items.Where(i => _Owner(i.owner.transform) == null)) {
				output.Append("  " + _Plain(item.owner.gameObject.name) + ": " + item.text + "\n");
			}
			if (stars > 0) {
				output.Append("  stars: " + stars + "\n");
			}
			foreach (Selectable button in _Buttons()) {
				output.Append("  [" + _Label(button) + "]");
				var labels = items.Where(i => _Owner(i.owner.transform) == button).Select(i => i.text).ToList();
				if (labels.Count > 0) {
					output.Append(" " + string.Join(" | ", labels));
				}
				if (button is Toggle toggle) {
					output.Append(toggle.isOn ? " on" : " off");
				}
				output.Append(button.enabled && button.interactable ? "\n" : " (off)\n");
			}
			return output.ToString().TrimEnd('\n');
		}

		/// <summary>
		/// Steps a couple of frames, then on while the Loading scene is loading its target, then a
		/// couple more so the new scene's Starts have run.
		/// </summary>
		static void _Settle() {
			Engine.Step();
			Engine.Step();
			for (int i = 0; i < MaxLoadFrames && UnityEngine.Object.FindObjectOfType<Loading>() != null; i++) {
				Engine.Step();
			}
			Engine.Step();
			Engine.Step();
		}

		static string _SceneName() {
			string name = SceneManager.GetActiveScene().name;
			return string.IsNullOrEmpty(name) ? "(none)" : name;
		}

		static string _SceneChange(string before) {
			string now = _SceneName();
			return now == before ? string.Empty : "; scene " + now;
		}

		static float _Number(string text) {
			return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		static List<Selectable> _Buttons() {
			return UnityEngine.Object.FindObjectsOfType<Selectable>().Where(b => (b is Button || b is Toggle) && _Shown(b.transform)).ToList();
		}

		/// <summary>
		/// Active in the hierarchy, enabled, and not under a CanvasGroup faded out to nothing.
		/// </summary>
		static bool _Visible(Behaviour behaviour) {
			return behaviour.enabled && _Shown(behaviour.transform);
		}

		/// <summary>
		/// Active in the hierarchy and not under a faded-out CanvasGroup. A disabled Button still
		/// shows, as in Unity; it only cannot be clicked.
		/// </summary>
		static bool _Shown(Transform transform) {
			if (!transform.gameObject.activeInHierarchy) {
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent) {
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.alpha <= 0f) {
					return false;
				}
			}
			return true;
		}

		static Selectable _Owner(Transform t) {
			for (; t != null; t = t.parent) {
				Selectable button = t.GetComponent<Button>() ?? (Selectable)t.GetComponent<Toggle>();
				if (button != null) {
					return button;
				}
			}
			return null;
		}

		static string _Plain(string name) {
			return name.Replace("(Clone)", string.Empty);
		}

		static string _OneLine(string text) {
			return text.Replace("\r", string.Empty).Replace("\n", " / ");
		}

		static int _SiblingNumber(Transform t) {
			int number = 1;
			foreach (Transform sibling in t.parent) {
				if (sibling == t) {
					return number;
				}
				number++;
			}
			return 0;
		}

		/// <summary>
		/// The shortest path that names this button alone among the visible ones: its name, else
		/// its parents' names (or 1-based places where siblings share a name) before it, starting
		/// with a name.
		/// </summary>
		static string _Label(Selectable button) {
			var buttons = _Buttons();
			var path = new List<string>();
			for (Transform t = button.transform; t != null; t = t.parent) {
				path.Insert(0, _Segment(t));
				if (char.IsDigit(path[0][0]) && t.parent != null) {
					continue;
				}
				string[] candidate = path.ToArray();
				if (buttons.Count(b => _Matches(b.transform, candidate, candidate.Length - 1)) == 1) {
					break;
				}
			}
			return string.Join("/", path);
		}

		static string _Segment(Transform t) {
			string name = _Plain(t.gameObject.name);
			if (t.parent == null) {
				return name;
			}
			int same = 0;
			foreach (Transform sibling in t.parent) {
				if (_Plain(sibling.gameObject.name) == name) {
					same++;
				}
			}
			return same > 1 ? _SiblingNumber(t).ToString() : name;
		}

		static bool _Matches(Transform t, string[] path, int index) {
			if (index < 0) {
				return true;
			}
			if (t == null) {
				return false;
			}
			string segment = path[index];
			bool matches = _Plain(t.gameObject.name) == segment || t.gameObject.name == segment
				|| (t.parent != null && int.TryParse(segment, out int number) && _SiblingNumber(t) == number);
			return matches && _Matches(t.parent, path, index - 1);
		}

		static string _FindAssetsFolder() {
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() }) {
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
					if (Directory.Exists(Path.Combine(dir.FullName, "Assets", "Resources"))) {
						return Path.Combine(dir.FullName, "Assets");
					}
				}
			}
			throw new DirectoryNotFoundException("no Assets/Resources folder above " + AppContext.BaseDirectory);
		}
	}
}
