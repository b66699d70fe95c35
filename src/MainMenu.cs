using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Firebase.Analytics;

public class MainMenu : MonoBehaviour {
	/*
		This script builds the world and level select menu
	*/
	public List<Level> levelsList;
	public Text totalStarsText, starsEarnedText;
	private Button prevWorld, nextWorld;
	private GameObject nextWorldLocked;
	private Text starTextCount;
	static public int currentWorld = 1;
	private Text worldTitle;

	public void Start() {
		prevWorld = GameObject.Find ("PrevWorld").GetComponent<Button>();
		nextWorld = GameObject.Find ("NextWorld").GetComponent<Button>();
		nextWorldLocked = GameObject.Find ("NextWorldLocked");
		starTextCount = nextWorldLocked.transform.Find ("StarCount").GetComponent<Text>();
		worldTitle = GameObject.Find ("WorldTitle").GetComponent<Text> ();
		currentWorld = Constant.GetProgress().GetCurrentWorld(); // refreshed nav world to current world
		_LoadWorld (currentWorld);
		RenderSettings.ambientLight = Color.gray;
		if(!Constant.TEST_MODE) {
			GameObject.Find ("EditorButton").SetActive(false);
		}
		_OnWorldChange ();
	}

	public void Update() {
		if (Constant.TEST_MODE) {
			if (Input.GetKey (KeyCode.LeftCommand) && Input.GetKeyDown (KeyCode.UpArrow)) {
				// Test-mode shortcuts: Left Command with Up or Down adds or removes 100 money.
				Constant.AddMoney (100);
			}
			if (Input.GetKey (KeyCode.LeftCommand) && Input.GetKeyDown (KeyCode.DownArrow)) {
				Constant.RemoveMoney (100);
			}
		}
	}
		
	private void _OnWorldChange(){
		prevWorld.gameObject.SetActive(Constant.GetWorlds().ContainsKey(currentWorld - 1) && (Constant.GetProgress ().IsWorldUnlocked (currentWorld - 1) || Constant.TEST_MODE)); // hide previous if it's out of bounds, hide previous if it's not unlocked
		nextWorld.gameObject.SetActive(Constant.GetWorlds().ContainsKey(currentWorld + 1) && (Constant.GetProgress ().IsWorldUnlocked (currentWorld + 1) || Constant.TEST_MODE)); // hide next if it's out of bounds, hide next if it's not unlocked
		// The lock badge shows only when a next world exists but its button is hidden.
		nextWorldLocked.gameObject.SetActive(!nextWorld.gameObject.activeSelf && Constant.GetWorlds().ContainsKey(currentWorld + 1)); // just above the next world button
		// Shows 80% of this world's stars, rounded down, which IsWorldUnlocked requires for the
		// next world; 7 levels give 21 stars and 16 required.
		starTextCount.text = Convert.ToString (Constant.GetProgress().GetRequiredStarsAmount(currentWorld));
	}

	// create a list of levels in the world and display them all as buttons
	private void _LoadWorld(int worldNumber) {
		Constant.DeleteChildren(transform); // remove any previous children
		World world = Constant.GetWorlds () [worldNumber];
		worldTitle.text = world.GetTitle ();
		int starTotal = 0;
		foreach (Level level in world.GetLevels ()) {
			GameObject instance = (GameObject)Instantiate (Constant.GetObject ("Prefabs/UI/MainMenuLevelButton"));
			instance.transform.SetParent (transform, false); // put the new item in a new parent
			instance.transform.localScale = new Vector3 (1, 1, 1);
			// set if this level can be played or not
			Button levelButton = instance.GetComponent<Button>();
			if (Constant.GetProgress ().IsLevelUnlocked (level) || Constant.TEST_MODE) {
				instance.transform.Find ("LevelNumber").gameObject.GetComponent<Text> ().text = level.number.ToString ();
			} else {
				instance.transform.Find ("Locked").gameObject.GetComponent<Text> ().enabled = true;
				instance.transform.Find ("LevelNumber").gameObject.GetComponent<Text> ().text = string.Empty;
				// Locked buttons still get the listener below but cannot be clicked.
				levelButton.interactable = false;
			}
			// set drilldown event
			levelButton.onClick.AddListener (() => StartLevel(worldNumber, level.number));
			// set stars earned/player's progress in the game
			if(Constant.GetProgress().GetLevelsStarsEarned(level) > 0) {
				// Unplayed levels hold -1 and are skipped above; amount must be 1 to 3 to match a
				// Star1 to Star3 child.
				int amount = Constant.playersProgress.levelStars [worldNumber][level.number];
				starTotal += amount;
				instance.transform.Find ("Star" + amount).gameObject.GetComponent<Image> ().enabled = true;
			}
		}
		totalStarsText.text = Convert.ToString (world.GetLevels ().Count * 3);
		starsEarnedText.text = Convert.ToString (starTotal);
		// The menu background map is cleared first; World.LoadMap leaves it empty when the world
		// has no map.
		Constant.DeleteChildren(Constant.GetMap().transform.Find("Tiles"));
		Constant.DeleteChildren(Constant.GetMap().transform.Find("Obstacles"));
		world.LoadMap ();
	}

	public void StartLevel(int world, int level){
		// Static fields outlive the scene change, so the chosen world and level are kept.
		Constant.world = world;
		Constant.level = level;
		Constant.PlaySound (Constant.SoundPath.CLICK);
		Utility.LoadScene("ChooseWeapons");
	}

	public void NavWorld(int nav) {
		// Only existence is checked here; _OnWorldChange hides the buttons for locked worlds.
		if(!Constant.GetWorlds ().ContainsKey (currentWorld + nav)) {
			return;
		}
		currentWorld += nav;
		_LoadWorld (currentWorld);
		_OnWorldChange ();
	}
}
