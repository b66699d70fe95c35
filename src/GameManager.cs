using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;

/// <summary>
/// Runs a level: loads its map, holds the level's money and lives, saves the game as each wave
/// starts and ends the level won or lost.
/// </summary>
public class GameManager : MonoBehaviour {
	public Text moneyText, livesText, waveText;
	private float money;
	private int lives = 10;
	private bool levelStarted = false;
	private bool gameOver = false;

	public void Start() {
		Constant.GetMap().LoadMap(Constant.world, Constant.level);
		MapFile mapFile = Constant.GetMap().GetLoadedMapFile();
		Constant.GetLevelLoader().PrepareLevelMap(mapFile);
		money = mapFile.startingMoney;

		SavedGame savedGame = Constant.GetProgress().GetSavedGame();
		if (savedGame != null && savedGame.level.worldNumber == Constant.world && savedGame.level.number == Constant.level) {
			lives = savedGame.lives;
			money = savedGame.money;
			Constant.GetBuildingComponent().LoadSavedGame(savedGame);
			Constant.GetLevelLoader().LoadSavedGame(savedGame);
			Constant.GetPathManager().CalculatePath();
		}
		_UpdateTexts();
		UpdateWaveCount();
		_LogEvent(Constant.EVENT_START_LEVEL);
	}

	// The first press starts the waves; later presses resume after a pause.
	public void __Play() {
		if (!levelStarted) {
			levelStarted = true;
			Constant.GetLevelLoader().RunLevel();
		}
		Time.timeScale = 1f;
	}

	public void __Pause() {
		Time.timeScale = 0f;
	}

	public bool CanPurchase(float cost) {
		return money >= cost;
	}

	public bool Purchase(float cost) {
		if (!CanPurchase(cost)) {
			return false;
		}
		money -= cost;
		_UpdateTexts();
		return true;
	}

	public void AddMoney(float amount) {
		money += amount;
		_UpdateTexts();
	}

	public void MoneyAddedAnimation(Vector3 position, float amount) {
		GameObject moneyAdded = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/MoneyAdded"));
		moneyAdded.transform.SetParent(Constant.GetWorldSpaceCanvas().transform, false);
		moneyAdded.transform.position = position;
		moneyAdded.GetComponent<Text>().text = "+$" + amount;
		StartCoroutine(_RiseAndDestroy(moneyAdded));
	}

	// Real time, so the "+$N" also rises and goes while the game is paused.
	private IEnumerator _RiseAndDestroy(GameObject moneyAdded) {
		for (int i = 0; i < 20; i++) {
			moneyAdded.transform.position = moneyAdded.transform.position + new Vector3(0f, 0.05f, 0f);
			yield return new WaitForSecondsRealtime(0.05f);
		}
		Destroy(moneyAdded);
	}

	public void UnitKilled(UnitComponent unit, float prize) {
		AddMoney(prize);
		MoneyAddedAnimation(unit.transform.position, prize);
	}

	public void RemoveLife() {
		if (gameOver) {
			return;
		}
		lives--;
		Constant.PlaySound(Constant.SOUND_LOSE_LIFE);
		_UpdateTexts();
		if (lives <= 0) {
			_GameOver(false);
		}
	}

	public void GainLife(int amount) {
		lives += amount;
		_UpdateTexts();
	}

	public void UpdateWaveCount() {
		waveText.text = "Wave " + Constant.GetLevelLoader().GetCurretWave() + "/" + Constant.GetLevelLoader().GetTotalWavesCount();
	}

	public void SaveInGameProgress() {
		SavedGame savedGame = new SavedGame() {
			lives = lives,
			waveNumber = Constant.GetLevelLoader().GetCurretWave(),
			money = money,
			level = Constant.GetLevel(Constant.world, Constant.level),
			turrets = new List<TurretState>()
		};
		Constant.GetBuildingComponent().ForeachTurret((TurretComponent turret) => {
			savedGame.turrets.Add(new TurretState() {
				turretCode = turret.GetCode(),
				levelUpgraded = turret.GetLevel(),
				location = new Position(turret.transform.position)
			});
		});
		Constant.GetProgress().SetSavedGame(savedGame);
		SaveLoad.Save();
	}

	public void Win() {
		_GameOver(true);
	}

	private void _GameOver(bool won) {
		if (gameOver) {
			return;
		}
		gameOver = true;
		Constant.lastLevelResult = new LevelResults(Constant.world, Constant.level, won, lives, money);
		Constant.GetProgress().SetSavedGame(null);
		SaveLoad.Save();
		_LogEvent(Constant.EVENT_GAME_OVER);
		Utility.LoadScene("GameOver");
	}

	private void _UpdateTexts() {
		moneyText.text = "$" + money;
		livesText.text = Convert.ToString(lives);
	}

	private void _LogEvent(string eventName) {
		Parameter[] eventParameters = {
			new Parameter("UserID", Convert.ToString(Constant.GetProgress().GetUserID())),
			new Parameter("World", Constant.world),
			new Parameter("Level", Constant.level),
			new Parameter("Lives", lives),
			new Parameter("Money", Convert.ToString(money))
		};
		FirebaseAnalytics.LogEvent(eventName, eventParameters);
	}
}
