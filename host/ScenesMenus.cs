using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host {

	/// <summary>
	/// The menu scenes: MainMenu, ChooseWeapons, TurretSelect, Store, TurretStore and WaveTool.
	/// </summary>
	public static partial class Scenes {

		static void _MainMenu() {
			_MapScene();
			var controller = _Canvas(true);
			var canvas = controller.gameObject;
			Txt("WorldTitle", canvas);
			var background = Obj("LevelSelectBackground", canvas);
			var menu = Add<MainMenu>("LevelButtons", background);
			menu.totalStarsText = Txt("TotalStarsText", background);
			menu.starsEarnedText = Txt("StarsEarnedText", background);
			Btn("PrevWorld", canvas, () => menu.NavWorld(-1));
			Btn("NextWorld", canvas, () => menu.NavWorld(1));
			Txt("StarCount", Obj("NextWorldLocked", canvas));
			Btn("EditorButton", canvas, () => controller.LoadScene("WaveTool"));
			Btn("StoreButton", canvas, () => controller.LoadScene("Store"));
			Btn("TurretStoreButton", canvas, () => controller.LoadScene("TurretStore"));
			Btn("SettingsButton", canvas, controller.ToggleSettings);
			Btn("QuitButton", canvas, controller.__Quit);
			// Inactive until ToggleSettings shows it; its Awake fills the dropdown then.
			var panel = Obj("SettingsPanel", background);
			var settings = Add<SettingsPanel>(panel);
			settings.setQualityLevel = Add<Dropdown>("QualityLevel", panel);
			Btn("SaveButton", panel, settings.__Save);
			panel.SetActive(false);
		}

		static void _ChooseWeapons() {
			var controller = _Canvas(true);
			var canvas = controller.gameObject;
			var choose = Add<ChooseWeapons>("ChooseWeapons");
			choose.placeHolder = Obj("PlaceHolder");
			choose.detailTitle = Txt("DetailTitle", canvas);
			choose.detailsList = Obj("DetailsList", canvas);
			choose.prevTurret = Btn("PrevTurret", canvas, choose.__PrevTurret);
			choose.nextTurret = Btn("NextTurret", canvas, choose.__NextTurret);
			choose.prevLevel = Btn("PrevLevel", canvas, () => choose.__NavLevel(-1));
			choose.nextLevel = Btn("NextLevel", canvas, () => choose.__NavLevel(1));
			choose.slotsList = Obj("SlotsList", canvas);
			choose.equipButton = Btn("EquipButton", canvas, choose.__Equip);
			Txt("Text", choose.equipButton.gameObject);
			choose.unequipButton = Btn("UnequipButton", canvas, choose.__Equip);
			choose.purchaseButton = Btn("PurchaseButton", canvas, choose.__Purchase);
			Txt("PurchaseCost", choose.purchaseButton.gameObject);
			Txt("Error", choose.purchaseButton.gameObject);
			choose.purchaseButtonUnlocked = Btn("PurchaseButtonUnlocked", canvas, null);
			Txt("PurchaseCostDesc", choose.purchaseButtonUnlocked.gameObject);
			Obj("ConsumableList", canvas);
			Btn("StartLevelButton", canvas, choose.__StartLevel);
			Btn("BackButton", canvas, () => controller.LoadScene("MainMenu"));
		}

		static void _TurretSelect() {
			_MapScene();
			_TurretPreviewSpots();
			var controller = _Canvas(false);
			var canvas = controller.gameObject;
			var choose = Add<ChooseTurrets>("ChooseTurrets");
			Obj("TurretsList", canvas);
			Obj("SlotsList", canvas);
			Btn("StartLevelButton", canvas, choose.__StartLevel);
			Btn("BackButton", canvas, () => controller.LoadScene("MainMenu"));
		}

		static void _Store() {
			var canvas = _Canvas(true).gameObject;
			var store = Add<Store>("Store");
			for (int i = 1; i <= 3; i++) {
				int item = i;
				Btn("Purchase" + i, canvas, () => store.__Purchase(item));
			}
			Btn("BackButton", canvas, () => store.LoadScene("MainMenu"));
		}

		static void _TurretStore() {
			_MapScene();
			_TurretPreviewSpots();
			var controller = _Canvas(true);
			var canvas = controller.gameObject;
			var store = Add<TurretStore>("TurretButtons", canvas);
			store.prevLevel = Btn("PrevLevel", canvas, store.__PrevLevel);
			store.nextLevel = Btn("NextLevel", canvas, store.__NextLevel);
			var info = Obj("TurretInfoPanel", canvas);
			Obj("DetailsList", info);
			Txt("TitleText", Obj("TitleRibben", info));
			Txt("PurchaseCost", Btn("PurchaseButton", canvas, store.Purchase).gameObject);
			Btn("BackButton", canvas, () => controller.LoadScene("MainMenu"));
		}

		static void _WaveTool() {
			var controller = _Canvas(false);
			var canvas = controller.gameObject;
			var tool = Add<WaveTool>("WaveTool");
			tool.levelNumber = Add<InputField>("LevelNumber", canvas);
			tool.worldNumber = Add<InputField>("WorldNumber", canvas);
			tool.wavesToGenerate = Add<InputField>("WavesToGenerate", canvas);
			tool.waveIncreaseDifficultyAmount = Add<InputField>("WaveIncreaseDifficultyAmount", canvas);
			tool.waveStartAllowedDifficulty = Add<InputField>("WaveStartAllowedDifficulty", canvas);
			tool.maxUnitTypesPerWave = Add<InputField>("MaxUnitTypesPerWave", canvas);
			tool.startingMoney = Add<InputField>("StartingMoney", canvas);
			tool.buffRate = Add<InputField>("BuffRate", canvas);
			Obj("Content", Obj("WaveList", canvas));
			Obj("UniitToggles", canvas);
			Btn("GenerateButton", canvas, tool.__Generate);
			Btn("SaveButton", canvas, () => {
				int world = Convert.ToInt32(tool.worldNumber.text), level = Convert.ToInt32(tool.levelNumber.text);
				MapFile file = MapFile.GetMapFile(world, level);
				tool.__Save(file);
				file.Save(world, level, true);
			});
			Btn("LoadButton", canvas, () => tool.Load(MapFile.GetMapFile(Convert.ToInt32(tool.worldNumber.text), Convert.ToInt32(tool.levelNumber.text))));
			Btn("RegenerateButton", canvas, () => new ReGenerateAllWaves().Generate());
			Btn("BackButton", canvas, () => controller.LoadScene("MainMenu"));
		}
	}
}
