using UnityEngine;
using UnityEngine.UI;

namespace Host {

	/// <summary>
	/// The level scenes: RunLevel, GameOver and PhotoShoot.
	/// </summary>
	public static partial class Scenes {

		/// <summary>
		/// EditPanel is set up before "GameManager" so its Start finds SellButton and UpgradeButton
		/// before BuildingComponent's Start hides the panel.
		/// </summary>
		static void _RunLevel() {
			_MapScene();
			Add<LineRenderer>(Add<LinePathComponent>("LinePath").gameObject);
			Add<Canvas>("WorldSpaceCanvas");
			Add<Canvas>("WorldSpaceCanvasStatic");
			Add<Projector>("TurretRangeProjector");
			GameManager manager = null;
			BuildingComponent building = null;

			var controller = _Canvas(false);
			var canvas = controller.gameObject;
			var infoPanel = Add<InfoPanel>("InfoPanel", canvas);
			Add<CanvasGroup>(infoPanel.gameObject);
			var container = Obj("InfoPanelContainer", infoPanel.gameObject);
			Obj("InfoPanelContent", container);
			Btn("CloseInfoPanel", container, infoPanel.CloseInfoPanel);
			Txt("AlertText", Add<Alert>("AlertContainer", canvas).gameObject);
			Obj("WaveInfoContent", Obj("CurrentWaveInfo", canvas));
			Obj("WaveInfoContent", Obj("NextWaveInfo", canvas));
			Add<BuildPanel>("BuildTurretPanel", Add<BottomPanel>("BottomPanel", canvas).gameObject);
			Obj("ConsumableList", canvas);
			Txt("TutorialDescription", Add<ObjectiveManager>("Tutorial", canvas).gameObject);
			Btn("PlayButton", canvas, () => manager.__Play());
			Btn("PauseButton", canvas, () => manager.__Pause());
			Btn("MainMenuButton", canvas, () => controller.LoadScene("MainMenu"));
			var moneyText = Txt("MoneyText", canvas);
			var livesText = Txt("LivesText", canvas);
			var waveText = Txt("WaveText", canvas);

			var dynamicCanvas = Obj("DynamicCanvas");
			Add<Canvas>(dynamicCanvas);
			var editPanel = Add<EditPanel>("EditPanel", dynamicCanvas).gameObject;
			Txt("Price", Btn("SellButton", editPanel, () => building.Sell()).gameObject);
			Btn("InfoButton", Obj("Spot_2", editPanel), infoPanel.DisplayTurretInformation);
			Txt("Price", Btn("UpgradeButton", Obj("Spot_3", editPanel), () => building.__Upgrade()).gameObject);
			Btn("Close", Obj("Spot_4", editPanel), () => building.__CancelUpgrade());

			var gameManager = Obj("GameManager");
			manager = Add<GameManager>(gameManager);
			manager.moneyText = moneyText;
			manager.livesText = livesText;
			manager.waveText = waveText;
			Add<LevelLoader>(gameManager);
			building = Add<BuildingComponent>(gameManager);
			Add<LineRenderer>(gameManager);
		}

		static void _GameOver() {
			_MapScene();
			var controller = _Canvas(false);
			var canvas = controller.gameObject;
			var gameOver = Add<GameOver>("GameOver");
			var win = Obj("WinContainer", canvas);
			var starPositions = Obj("StarPositions", win);
			for (int i = 1; i <= 3; i++) {
				Obj("Star_" + i, starPositions);
				Obj(i + "Star", win);
			}
			Txt("CoinsEarnedText", win, "0");
			Btn("NextLvlBtn", win, gameOver.__NextLevel);
			gameOver.winContainer = win;
			gameOver.loseContainer = Obj("LoseContainer", canvas);
			Btn("MainMenuButton", canvas, () => gameOver.__LoadScene("MainMenu"));
			Btn("RetryButton", canvas, () => gameOver.__LoadScene("RunLevel"));
		}

		static void _PhotoShoot() {
			_MapScene();
			Add<PhotoShoot>("PhotoShoot");
		}
	}
}
