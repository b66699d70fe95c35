/*
 * Builds a turret-selection screen. It empties two UI lists found by name and refills them with
 * one row per turret (highest purchased level first) and one entry per slot. slotsOccupied maps
 * each unlocked slot number to a turret code, or to -1 when the slot is empty. Selecting a turret
 * puts it in the first open slot and hides its row; dropping it clears the slot and shows the row
 * again. Starting a level saves the slot map and needs at least one occupied slot. After loading
 * the map, the screen replaces each TurretComponent in the scene with a turret prefab placed at
 * the same position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class ChooseTurrets : MonoBehaviour
{
	private GameObject turretsList;
	private GameObject slotsList;

	/*
	 * Slot Number -1 => Nothing equipped
	 * Slot Number TurretCode => Item Equipped
	 */
	private Dictionary<int, int> slotsOccupied; 
	/// <summary>
	/// Only unlocked slots are added here, so ContainsKey tells whether a slot number can hold a
	/// turret.
	/// </summary>
	private Dictionary<int, GameObject> slotsUI;
	/// <summary>
	/// Maps a turret code to its list row, so a row can be hidden while its turret sits in a slot
	/// and shown again when it is dropped.
	/// </summary>
	private Dictionary<int, GameObject> turretsUI;

	public void Start ()
	{
		turretsList = GameObject.Find("TurretsList");
		slotsList = GameObject.Find("SlotsList");

		slotsOccupied = new Dictionary<int, int>();
		turretsUI = new Dictionary<int, GameObject>();
		slotsUI = new Dictionary<int, GameObject>();

		// Removes existing children so each list holds only the rows generated below.
		Constant.DeleteChildren(slotsList.transform);
		Constant.DeleteChildren(turretsList.transform);

		_InitSlots();
		_GenerateTurrets();
		_GenerateSlots();
		// Must run after the slots and rows exist, because __SelectTurret writes into
		// slotsOccupied, slotsUI and turretsUI.
		_LoadLastSelected();

		Map map = Constant.GetMap();
		map.LoadMap(0, 1);
		// Runs after LoadMap so FindObjectsOfType sees the objects present once the map is loaded.
		_BuildScene();
	}

	private void _BuildScene()
	{
		// Each turret property uses up one TurretComponent as a position marker, in the order
		// FindObjectsOfType returned them; Dequeue on an empty Queue throws
		// InvalidOperationException.
		Queue turretComponentsRemaining = new Queue(FindObjectsOfType(typeof(TurretComponent)));

		TurretComponent currentTurretComponent;
		GameObject currentTurretObj;
		foreach (KeyValuePair<int, Turret> entry in Constant.TURRET_PROPERTIES)
		{
			Debug.Log(turretComponentsRemaining.Count);
			currentTurretComponent = (TurretComponent) turretComponentsRemaining.Dequeue();
			// The new instance takes the marker's position, the marker's GameObject is destroyed,
			// and the instance is turned 180 degrees about Y.
			currentTurretObj = (GameObject) Instantiate(Constant.GetObject(entry.Value.prefabPath));
			currentTurretObj.transform.position = currentTurretComponent.transform.position;
			Destroy(currentTurretComponent.gameObject);
			currentTurretObj.transform.rotation = Quaternion.Euler(0, 180, 0);
		}
	}
	
	/// <summary>
	/// _GetFirstOpenSlot returns 0 when no slot is free, and then nothing changes and no sound
	/// plays. sound is false when restoring cached choices.
	/// </summary>
	public void __SelectTurret(int turretCode, bool sound)
	{
		int slotNumber = _GetFirstOpenSlot();
		if (slotNumber == 0) {
			return;
		}

		if (sound) {
			Constant.PlaySound(Constant.SOUND_THUD_1);
		}
		slotsOccupied [slotNumber] = turretCode;

		_OccupyUiSlot(slotNumber, turretCode);
		// Hides the row so the same turret cannot be picked twice while it is slotted.
		turretsUI [turretCode].SetActive(false);
	}

	/// <summary>
	/// Locked slots (absent from slotsUI) and empty slots are ignored. The row is shown again using
	/// the code still stored in slotsOccupied, so the reset to -1 must come last.
	/// </summary>
	public void __DropTurret(int slotNumber)
	{
		if (!slotsUI.ContainsKey(slotNumber) || slotsOccupied [slotNumber] == -1) {
			return;
		}

		Constant.PlaySound(Constant.SOUND_DROP);
		slotsUI [slotNumber].transform.Find("Image").gameObject.GetComponent<Image>().sprite = null;
		turretsUI [slotsOccupied [slotNumber]].SetActive(true);
		slotsOccupied [slotNumber] = -1;
	}

	private bool selectedAtLeastOneTurret()
	{
		foreach (KeyValuePair< int, int > entry in slotsOccupied) {
			if (entry.Value != -1) {
				return true; 
			}
		}

		return false;
	}

	public void __StartLevel()
	{
		// Requires at least one occupied slot; otherwise the click does nothing.
		if (!selectedAtLeastOneTurret()) {
			return;
		}

		Constant.SaveSelectedTurrets (slotsOccupied);
		Constant.PlaySound(Constant.SoundPath.CLICK);
		Utility.LoadScene ("RunLevel");
	}

	/// <summary>
	/// Used by locked slot buttons; it unlocks a slot through Constant, then loads the TurretSelect
	/// scene.
	/// </summary>
	public void __UnlockSlot()
	{
		Constant.UnlockSlot ();
		Utility.LoadScene ("TurretSelect");
	} 

	private void _OccupyUiSlot(int slotNumber, int turretCode)
	{
		Image ChooseSlotImage = slotsUI[slotNumber].transform.Find("Image").gameObject.GetComponent<Image> ();
		// Shows the turret's base sprite; preserveAspect keeps its proportions inside the slot
		// image.
		ChooseSlotImage.sprite = Constant.GetSprite(Constant.TURRET_PROPERTIES[turretCode].spritePath);
		ChooseSlotImage.preserveAspect = true;
	}

	private void _InitSlots()
	{
		foreach (KeyValuePair<int, bool> entry in Constant.GetProgress().GetUnlockedSlots())
		{
			// Locked slots get no entry, which is how _GetFirstOpenSlot and __DropTurret skip
			// them.
			if (entry.Value) {
				slotsOccupied.Add(entry.Key, -1);
			}
		}
	}

	private void _LoadLastSelected()
	{
		// Each cached turret goes into the next open slot, not necessarily its saved slot number;
		// once the slots are full, __SelectTurret ignores the rest.
		foreach (KeyValuePair<int, int> entry in Constant.GetProgress().GetCachedSelectedTurrets())
		{
			if (entry.Value != -1) {
				__SelectTurret(entry.Value, false);
			}
		}
	}

	/// <summary>
	/// Returns the first key holding -1 in the dictionary's enumeration order, or 0 when every slot
	/// is filled.
	/// </summary>
	private int _GetFirstOpenSlot()
	{
		foreach (KeyValuePair<int, int> entry in slotsOccupied)
		{
			if (entry.Value == -1) {
				return entry.Key;
			}
		}

		return 0;
	}

	private void _GenerateTurrets()
	{
		// A locked turret has level 0, so sorting by purchased level, highest first, puts unlocked
		// turrets ahead of locked ones.
		var sortedDict = Constant.GetProgress ().GetTurretLevelsPurchased ().OrderByDescending (entry => entry.Value);

		foreach (KeyValuePair<int, int> kvp in sortedDict)
		{
			int levelPurchased = Constant.GetProgress ().GetTurretLevelsPurchased () [kvp.Key];
			bool unlocked = levelPurchased > 0;

			string prefabPath;
			if (unlocked) {
				prefabPath = "Prefabs/UI/ChooseTurrets/AvailableTurret";
			} else {
				prefabPath = "Prefabs/UI/ChooseTurrets/LockedTurret";
			}

			GameObject elementObj = (GameObject)Instantiate(Constant.GetObject(prefabPath));

			if (unlocked) {
				Image ImageElement = elementObj.transform.Find("Container").Find("ImageContainer").Find("Image").gameObject.GetComponent<Image> ();
				ImageElement.sprite = Constant.GetSprite (Constant.TURRET_PROPERTIES [kvp.Key].spritePath);
				ImageElement.preserveAspect = true;
			}

			string turretName = Constant.TURRET_PROPERTIES [kvp.Key].name;
			if (levelPurchased > 0) {
				// For example, level 2 gives "Name (Level 2)"; locked turrets show only the name.
				turretName += (" (Level " + levelPurchased + ")");
			}

			elementObj.transform.Find ("Container").Find ("TextContainer").Find ("Title").gameObject.GetComponent<Text> ().text = turretName;
			elementObj.transform.Find ("Container").Find ("TextContainer").Find ("Desc").gameObject.GetComponent<Text> ().text = Constant.TURRET_PROPERTIES [kvp.Key].description;

			// With false, SetParent keeps the prefab's local layout values instead of its world
			// position; the scale is then reset to 1.
			elementObj.transform.SetParent(turretsList.transform, false);
			elementObj.transform.localScale = new Vector3(1f, 1f, 1f); 

			if (unlocked) {
				Button selectButton = elementObj.GetComponent<Button>();
				// Only unlocked rows react to clicks. The foreach variable is fresh on each
				// iteration, so each delegate captures its own turret code.
				selectButton.onClick.AddListener (delegate {
					__SelectTurret(kvp.Key, true);
				});
			}


			// Locked rows are added as well, so every turret code has an entry.
			turretsUI.Add (kvp.Key, elementObj);
		}
	}

	private void _GenerateSlots()
	{
		foreach (KeyValuePair<int, bool> kvp in Constant.GetProgress().GetUnlockedSlots())
		{
			string prefabPath;
			if (kvp.Value) {
				prefabPath = "Prefabs/UI/ChooseTurrets/Slot";
			} else {
				prefabPath = "Prefabs/UI/ChooseTurrets/SlotLocked";
			}

			// Unlocked slots use the Slot prefab, are registered in slotsUI and drop their turret
			// on click; locked slots use SlotLocked and call __UnlockSlot.
			GameObject elementObj = (GameObject)Instantiate(Constant.GetObject(prefabPath));

			elementObj.transform.SetParent(slotsList.transform, false);
			elementObj.transform.localScale = new Vector3(1f, 1f, 1f); 

			Button dropButton = elementObj.GetComponent<Button>();
			if (kvp.Value) {
				slotsUI.Add (kvp.Key, elementObj);
				dropButton.onClick.AddListener (delegate {
					__DropTurret(kvp.Key);
				});
			} else {
				dropButton.onClick.AddListener (delegate {
					__UnlockSlot();
				});
			}

		}
	}
}
