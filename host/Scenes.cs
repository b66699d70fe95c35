using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host {

	/// <summary>
	/// Scene builders: what each Unity scene file would hold as far as the scripts look it up or the
	/// inspector binds it (named objects, components, bound fields, button listeners). Objects are
	/// set up in the order their Start methods must run.
	/// </summary>
	public static partial class Scenes {

		public static void RegisterAll() {
			SceneManager.RegisterScene("Utility", _Utility);
			SceneManager.RegisterScene("Loading", _Loading);
			SceneManager.RegisterScene("MainMenu", _MainMenu);
			SceneManager.RegisterScene("ChooseWeapons", _ChooseWeapons);
			SceneManager.RegisterScene("TurretSelect", _TurretSelect);
			SceneManager.RegisterScene("RunLevel", _RunLevel);
			SceneManager.RegisterScene("GameOver", _GameOver);
			SceneManager.RegisterScene("Store", _Store);
			SceneManager.RegisterScene("TurretStore", _TurretStore);
			SceneManager.RegisterScene("WaveTool", _WaveTool);
			SceneManager.RegisterScene("PhotoShoot", _PhotoShoot);
		}

		static GameObject Obj(string name, GameObject parent = null) {
			var go = new GameObject(name);
			if (parent != null) {
				go.transform.SetParent(parent.transform, false);
			}
			return go;
		}

		static T Add<T>(GameObject go) where T : Component {
			return go.AddComponent<T>();
		}

		static T Add<T>(string name, GameObject parent = null) where T : Component {
			return Obj(name, parent).AddComponent<T>();
		}

		static Text Txt(string name, GameObject parent, string text = "") {
			var t = Add<Text>(name, parent);
			t.text = text;
			return t;
		}

		static Button Btn(string name, GameObject parent, UnityAction onClick) {
			var b = Add<Button>(name, parent);
			if (onClick != null) {
				b.onClick.AddListener(onClick);
			}
			return b;
		}

		/// <summary>
		/// "Main Camera", "Directional light" and "Map" with its "Tiles" and "Obstacles" parents, as
		/// every scene that loads a map holds them.
		/// </summary>
		static void _MapScene() {
			var cam = Obj("Main Camera");
			cam.tag = "MainCamera";
			Add<Camera>(cam);
			Add<Light>("Directional light");
			var map = Obj("Map");
			Add<Map>(map);
			Obj("Tiles", map);
			Obj("Obstacles", map);
		}

		/// <summary>
		/// The screen "Canvas" with its CanvasController (popups go there) and, where coins show,
		/// "CoinsContainer"/"CoinsText".
		/// </summary>
		static CanvasController _Canvas(bool coins) {
			var canvas = Obj("Canvas");
			Add<Canvas>(canvas);
			var controller = Add<CanvasController>(canvas);
			if (coins) {
				Txt("CoinsText", Obj("CoinsContainer", canvas));
			}
			return controller;
		}

		/// <summary>
		/// Stand-ins for the turret previews placed in the scene: the scripts take their positions
		/// and destroy them. Their code is the last turret's, so a lookup by the first code at start
		/// finds the real turret rather than a placeholder still waiting for destruction.
		/// </summary>
		static void _TurretPreviewSpots() {
			var parent = Obj("TurretPreviews");
			int lastCode = 0;
			foreach (var code in Constant.TURRET_PROPERTIES.Keys) {
				lastCode = code;
			}
			for (int i = 0; i < Constant.TURRET_PROPERTIES.Count; i++) {
				var spot = Obj("TurretPreview_" + (i + 1), parent);
				spot.transform.position = new Vector3(2f * i, 0f, 0f);
				Add<BoxCollider>(spot);
				Add<Rigidbody>(spot);
				Add<TurretShooting>(spot).turretCode = lastCode;
			}
		}

		// Loaded additively by Startup and kept across loads by AudioManager.
		static void _Utility() {
			var utility = Obj("Utility");
			Add<AudioManager>(utility);
			Add<Purchaser>(utility);
			Add<FPSDisplay>(utility);
			Add<RealTime>(utility);
			Txt("Text", Obj("FPSCounter", utility));
		}

		static void _Loading() {
			var loading = Add<Loading>("Loading");
			loading.loadingBar = Add<Image>("LoadingBar", loading.gameObject);
		}
	}
}
