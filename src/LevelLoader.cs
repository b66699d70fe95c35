using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

/// <summary>
/// Runs a level's waves: shows the current and next wave, counts down, spawns units and calls Win
/// once the last wave is cleared.
/// </summary>
public class LevelLoader : MonoBehaviour {
	private List<Wave> waveList = new List<Wave>();
	private float timerCountdown = 3f;
	private bool gameOver = false;
	private int curretWave = 0;
	private XmlDocument xmlDoc;
	private bool waveSpawned = false;
	private List<UnitComponent> unitsSpawned = new List<UnitComponent>();
	private GameObject waveInfoBox; // GameObject containing the content prefabas
	private GameObject nextWaveInfoBox; // same as above but containing the next wave's
	private bool startingFromLoadedGame = false; // was this level loaded from a save?

	public void Awake(){
		waveInfoBox = GameObject.Find ("CurrentWaveInfo").transform.Find ("WaveInfoContent").gameObject;
		nextWaveInfoBox = GameObject.Find ("NextWaveInfo").transform.Find ("WaveInfoContent").gameObject;
		Constant.DeleteChildren (waveInfoBox.transform);
		Constant.DeleteChildren (nextWaveInfoBox.transform);
	}

	public void LoadSavedGame(SavedGame savedGame){
		this.curretWave = savedGame.waveNumber - 1; // current - 1 because it gets incremented later as a new wave spawns
		this.startingFromLoadedGame = true;
	}


	public void PrepareLevelMap (MapFile mapFile) {
		this.waveList = mapFile.waves;
	}

	public void Load(string xml){
		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xml);
	}

	public float GetLevelLightIntensity() {
		XmlNodeList lights = xmlDoc.GetElementsByTagName("Light");
		// XmlNodeList gives null for an index past the end, so a map without a Light element uses
		// the default below.
		if(lights[0] != null) {
			return float.Parse(lights[0].InnerText, CultureInfo.InvariantCulture);
		}
		return 0.9f; // the default light intensity if it isn't set
	}

	// get the XML starting money amount and load it in as a float
	public float GetLevelStartingMoney(){
		// The Money element is required; without it the indexer gives null and this throws.
		return float.Parse(xmlDoc.GetElementsByTagName("Money")[0].InnerText, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// curretWave must index an existing wave here, so a level needs at least one wave.
	/// </summary>
	public void RunLevel() {
		this.timerCountdown = 3f;
		_DisplayWaveInformation (curretWave, waveInfoBox);
		if (_IsValidWaveNumber (curretWave + 1)){
			_DisplayWaveInformation (curretWave + 1, nextWaveInfoBox);
		}
		StartCoroutine (WaveCountDown ());
	}

	/// <summary>
	/// A wave is finished only after its spawn loop has ended and every listed unit is destroyed or
	/// deactivated.
	/// </summary>
	private bool _WaveFinished(){
		if (!this.waveSpawned) {
			return false;
		}
		foreach(UnitComponent unit in this.unitsSpawned) {
			if(unit != null && unit.gameObject.activeSelf) {
				return false;
			}
		}
		return true;
	}

	private bool _IsValidWaveNumber(int waveNumber) {
		return waveNumber < GetTotalWavesCount ();
	}

	/// <summary>
	/// curretWave goes up when a wave starts spawning, so it counts waves started; with 3 waves it
	/// reaches 3 and this turns false.
	/// </summary>
	private bool _HasNextWave(){
		return GetCurretWave () < GetTotalWavesCount ();
	}

	// take a level and wave (int) and display it in the UI for the player to see
	private void _DisplayWaveInformation(int waveNumber, GameObject parent){
		InfoPanel infoPanel = Constant.GetInfoPanel (); // get info panel reference
		// Keeps the buff of the first subwave seen for each unit code; later ones with the same
		// code are ignored.
		Dictionary<int, float> waveUnitMultipliers = new Dictionary<int, float>();
		Constant.DeleteChildren (parent.transform); // delete all pervious children

		foreach (SubWave subwave in waveList[waveNumber].subWaveList){ // for each subwave, display a modal
			if(subwave.unit == -1) {
				continue;
			}
			GameObject instance = (GameObject)Instantiate (Constant.GetObject ("Prefabs/UI/Info/WaveInfoItem"));
			instance.transform.SetParent (parent.transform, false); // put the new item in a new parent
			instance.transform.localScale = new Vector3 (1, 1, 1);
			GameObject itemSprite = instance.transform.Find ("WaveInfoItemSprite").gameObject;
			itemSprite.GetComponent <Image>().sprite = Constant.GetSprite (Constant.UNIT_PROPERTIES [subwave.unit].spritePath); // Sets the actual sprite inside
			GameObject itemCount = instance.transform.Find ("WaveInfoItemCount").gameObject;
			itemCount.GetComponent <Text>().text = Convert.ToString (subwave.count); // updates the wave subunit count
			if(infoPanel != null) {
				instance.GetComponent<Button>().onClick.AddListener (() => infoPanel.DisplayUnitInformation(waveNumber, subwave.unit)); // registers the info panel when clicked
			}
			if(!waveUnitMultipliers.ContainsKey(subwave.unit)) { // ensure the unit dictionary doesn't have this unit in in it
				waveUnitMultipliers.Add (subwave.unit, subwave.buff); // add it's unit code and buff amount to the list
			}
		}
		if(infoPanel != null) {
			infoPanel.SetWaveUnitDetails (waveNumber, waveUnitMultipliers); // update the dictionary in the wave unit detaile
		}
	}

	public int GetTotalWavesCount() {
		return waveList.Count;
	}

	public int GetCurretWave() {
		return curretWave;
	}

	private void _SpawnNextWave(){
		_DisplayWaveInformation (GetCurretWave (), waveInfoBox);
		int newCurrentWaveNumber = GetCurretWave () + 1;
		if (_IsValidWaveNumber (newCurrentWaveNumber)) {
			_DisplayWaveInformation (newCurrentWaveNumber, nextWaveInfoBox);
		} else {
			// hide next wave, since there aren't any more
			GameObject.Find("NextWaveInfo").SetActive(false);
		}
		// StartCoroutine runs SpawnWave up to its first yield before returning, so curretWave and
		// waveSpawned are already updated for CheckOnWaveStatus.
		StartCoroutine (SpawnWave (waveList [GetCurretWave ()]));
	}

	IEnumerator WaveCountDown() {
		// A game loaded from a save spawns its wave at once, without the countdown.
		if(!this.startingFromLoadedGame) {
			// Starting from 3 this shows "Wave In: 3", 2 and 1, one second apart, then spawns.
			while (timerCountdown > 0){
				Constant.GetAlert().Set ("Wave In: " + (int)timerCountdown, 1f);
				timerCountdown--;
				yield return new WaitForSeconds (1f);
			}
		}
		_SpawnNextWave ();
		StartCoroutine (CheckOnWaveStatus ());
	}

	IEnumerator CheckOnWaveStatus() {
		while (!this.gameOver) {
			if (_WaveFinished () && _HasNextWave ()) {
				_SpawnNextWave ();
				yield return new WaitForSeconds (5f);
			} else if (_WaveFinished () && !_HasNextWave ()) {
				this.gameOver = true;
				Constant.GetGameManager ().Win ();
				yield break;
			}
			yield return new WaitForSeconds (1f);
		}
	}

	IEnumerator SpawnWave(Wave wave) {
		int totalUnits = _GetTotalSubwaveUnitCount(wave.subWaveList);
		this.unitsSpawned = new List<UnitComponent> ();
		this.waveSpawned = false;

		// This is the wave's own list, not a copy: counts drop and emptied subwaves are removed,
		// so spawning uses the wave up.
		ArrayList subwavesToSpawn = wave.subWaveList;
		this.curretWave++;
		Constant.GetGameManager ().UpdateWaveCount ();
		Constant.GetGameManager ().SaveInGameProgress ();

		for (int i = 0; i < totalUnits; i++) {
			// Random.Range with ints excludes the upper bound; the wave number passed is
			// curretWave - 1 because curretWave was incremented above.
			SubWave subwave = (SubWave)subwavesToSpawn [UnityEngine.Random.Range (0, subwavesToSpawn.Count)];
			// spawn one random unit from the pool
			_SpawnEnemy (subwave.unit, subwave.buff, this.curretWave - 1);
			subwave.count--;
			// if all of this type of sub-wave have been spawned, remove the subwave from the subwave pool
			if (subwave.count == 0){
				subwavesToSpawn.Remove (subwave);
			}
			// The pause after each unit uses the rate of the subwave it came from.
			yield return new WaitForSeconds (subwave.rate);
		}
		this.waveSpawned = true;
	}

	private int _GetTotalSubwaveUnitCount(ArrayList subwaves){
		int total = 0;
		foreach (SubWave subwave in subwaves) {
			total += subwave.count;
		}
		return total;
	}

	// get the position of the spawn, offset based on the specific spawn's height
	public Vector3 GetRandomPositionNearPortal(int unitCode, GameObject portal) {
		Vector3 position = portal.transform.position;
		// Flying units start at height 2, ground units at 0.5, directly over the portal.
		position.y = Constant.UNIT_PROPERTIES [unitCode].flying ? Constant.FLY_HEIGHT : Constant.GROUND_HEIGHT;
		return position;
	}

	// spawn a unit at the position of the portal itself
	private void _SpawnEnemy(int unitCode, float buffAmount, int waveNumber){
		GameObject portal = Constant.GetMap().GetUnitInitPosition(unitCode);
		Vector3 randomPosition = GetRandomPositionNearPortal (unitCode, portal);
		GameObject clone = SimplePool.Spawn (
			Constant.GetObject (Constant.UNIT_PROPERTIES [unitCode].prefabPath), // Get the unit from XML data
			randomPosition,
			Quaternion.Euler (0f, 180f, 0f) // get the prefab's initial bearing
		);
		UnitComponent unitComponent = clone.GetComponent<UnitComponent> ();
		MovementComponent movementComponent = clone.GetComponent<MovementComponent> (); // Get the movement component

		unitComponent.OnStartUp (); // notify the unit that it's been spawned and it's wave number
		unitComponent.waveNumber = waveNumber;
		unitComponent.Buff (buffAmount); // Give the unit the desired buff percentage
		unitComponent.SetAlive (true);
		movementComponent.SetDestination (portal); // enable the unit to move

		// Add the unit to speceific units list for this wave... but only once!
		if(this.unitsSpawned.Contains(unitComponent)) {
			// A pooled object can come back while still listed; removing it first keeps one entry
			// per unit.
			this.unitsSpawned.Remove (unitComponent);
		}
		this.unitsSpawned.Add (unitComponent);
	}

	/// <summary>
	/// Units added here count toward _WaveFinished until the next wave replaces the list.
	/// </summary>
	public void RegisterDynamicallySpawnedUnit(UnitComponent unit) {
		if (!this.unitsSpawned.Contains (unit)) {
			this.unitsSpawned.Add (unit);
		}
	}

	// Calls the callback for every unit that is alive
	public void ForeachUnit(System.Action<UnitComponent> callback) {
		foreach(UnitComponent unit in this.unitsSpawned) {
			// Unlike _WaveFinished, this also skips units that are active but not alive.
			if(unit != null && unit.gameObject.activeSelf && unit.IsAlive()) {
				callback(unit);
			}
		}
	}
}
// Represents the results of a level when it's completed
public class LevelResults {
	public int worldNumber, levelNumber, lives;
	public float money;
	public bool won;

	public LevelResults(int worldNumber, int levelNumber, bool won, int lives, float money) {
		this.worldNumber = worldNumber;
		this.levelNumber = levelNumber;
		this.won = won;
		this.money = money;
		this.lives = lives;
	}
}
