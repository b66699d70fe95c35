/*
 * Runs a turret shop and loadout screen. Awake creates one hidden TurretComponent for every turret
 * and level at the placeholder, builds a browse order (owned turrets first, each group by
 * ascending cost), rebuilds the slot UI and fills the consumable shop. One model at a time is
 * active as selectedTurret: _SelectTurret swaps the active model, rebuilds the detail list and
 * calls _HandleNavTurretButtons, which refreshes the level arrows and the equip buttons, then the
 * purchase button. slotsOccupied maps unlocked slot numbers to a turret code or -1, and is shared
 * by equip, unequip, preview and level start. Purchases deduct money through Constant, record the
 * unlock, show a popup and log a Firebase Analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using Firebase.Analytics;

public class ChooseWeapons : MonoBehaviour {

	/// <summary>
	/// All turret models are placed at this object's position; it is hidden once they exist.
	/// </summary>
	public GameObject placeHolder;

	// Details Container stuffs
	public GameObject detailsList;
	public Text detailTitle;

	public Button prevTurret;
	public Button nextTurret;

	public Button prevLevel;
	public Button nextLevel;

	public GameObject consumableList;
	/// <summary>
	/// Maps a consumable id to its shop row, so a purchase can update that row's Count label.
	/// </summary>
	private Dictionary<int, GameObject> consumablesUI = new Dictionary<int, GameObject>();

	private Dictionary<int, Dictionary<int, TurretComponent>> turrets; 	// dict[turretCode][level]
	/// <summary>
	/// Turret order used for browsing with the next/prev buttons, filled by _SetSortedTurretList.
	/// </summary>
	private Turret[] sortedTurrets;
	/// <summary>
	/// Position in sortedTurrets; Start sets it to -1 so the first step lands on 0.
	/// </summary>
	private int sortedTurretsIndex;

	/// <summary>
	/// The only active turret model; its stats.currentLevel drives the level, equip and purchase
	/// buttons.
	/// </summary>
	private TurretComponent selectedTurret;


	/******* Game Turrets *******/

	public GameObject slotsList;

	public Button equipButton;
	public Button unequipButton;
	public Button purchaseButton;
	public Button purchaseButtonUnlocked;
	private Text purchaseText;
	private Text purchaseErrorText;
	private Text equipButtonText;

	/*
	 * Slots structure
	 * Slot Number -1 => Nothing equipped
	 * Slot Number TurretCode => Item Equipped
	 */
	private Dictionary<int, int> slotsOccupied;
	/// <summary>
	/// Only unlocked slots have an entry here; __UnEquip uses ContainsKey to ignore the others.
	/// </summary>
	private Dictionary<int, GameObject> slotsUI;
    
	public void Awake()
	{
		_GenerateTurrets ();
		_SetSortedTurretList ();

		/***** Setup Turret Slots *****/
		_HandleSlots();

		// These labels are found by child name and are read by the button refresh methods, so they
		// must be set before Start selects a turret.
		purchaseText = purchaseButton.transform.Find ("PurchaseCost").GetComponent<Text>();
		purchaseErrorText = purchaseButton.transform.Find ("Error").GetComponent<Text>();
		equipButtonText = equipButton.transform.Find ("Text").GetComponent<Text>();

		_BuildConsumableList ();
	}

	public void Start()
	{ 
		// The first __NextTurret selects index 0 so selectedTurret exists, which _Equip needs
		// because it refreshes the buttons. The second moves to index 1 (wrapping to 0 when there
		// is only one turret) after the slots are restored.
		sortedTurretsIndex = -1;
		__NextTurret ();
		_LoadLastSelected();
		__NextTurret ();
    }

	public void __NextTurret()
	{
		// The new turret opens at _GetDefaultLevel, usually the next level to buy.
		sortedTurretsIndex = _GetNextTurretIndex (1);

		int nextTurretCode = sortedTurrets [sortedTurretsIndex].turretCode;
		_SelectTurret (nextTurretCode, _GetDefaultLevel (nextTurretCode));
	}

	public void __PrevTurret()
	{
		sortedTurretsIndex = _GetNextTurretIndex (-1);

		int nextTurretCode = sortedTurrets [sortedTurretsIndex].turretCode;
		_SelectTurret (nextTurretCode, _GetDefaultLevel (nextTurretCode));
	}

	private void _BuildConsumableList() {
		// The list is looked up by name, which replaces any inspector value, and its old children
		// are removed before rebuilding.
		consumableList = GameObject.Find("ConsumableList");
		Constant.DeleteChildren (consumableList.transform);

		foreach (KeyValuePair<int, ConsumableTemplate> kvp in Constant.CONSUMABLE_PROPERTIES)
		{
			GameObject elementObj = (GameObject)Instantiate (Constant.GetObject("Prefabs/Consumables/ConsumableItemPurchase"));

			elementObj.transform.SetParent (consumableList.transform, false);
			elementObj.transform.localScale = new Vector3 (1f, 1f, 1f);


			elementObj.transform.Find("Icon").GetComponent<Image>().sprite = Constant.GetSprite(Constant.CONSUMABLE_PROPERTIES[kvp.Key].spritePath);
            
			int count = 0;
			// A consumable missing from progress shows a count of 0.
			if (Constant.GetProgress ().GetConsumables ().ContainsKey(kvp.Key)) {
				count = Constant.GetProgress ().GetConsumables () [kvp.Key];
			}

			elementObj.transform.Find ("Count").GetComponent<Text> ().text = Convert.ToString(count);
			elementObj.transform.Find ("PriceContainer").Find ("Price").GetComponent<Text> ().text = Convert.ToString(Constant.CONSUMABLE_PROPERTIES [kvp.Key].cost);

			Button purchaseButton = elementObj.transform.Find ("PriceContainer").GetComponent<Button> ();
			// Each delegate captures its own consumable id because the foreach variable is fresh
			// on each iteration.
			purchaseButton.onClick.AddListener (delegate {
				__PurchaseConsumable(kvp.Key);
			});

			consumablesUI.Add (kvp.Key, elementObj);
		}
	}

	public void __PurchaseConsumable(int consumableId) {
		// Costs are compared with Constant.money. When funds are short, only a sound plays.
		if (Constant.money >= Constant.CONSUMABLE_PROPERTIES [consumableId].cost) {
			Constant.PlaySound (Constant.SOUND_UPGRADE, 1f);
			Constant.GetProgress().AddConsumable(consumableId);

			Text countObject = consumablesUI [consumableId].transform.Find("Count").GetComponent<Text>();
			Constant.RemoveMoney (Constant.CONSUMABLE_PROPERTIES [consumableId].cost);
			// The shown count is raised by parsing the label rather than reading progress again,
			// so "3" becomes "4".
			countObject.text = Convert.ToString(Convert.ToInt32(countObject.text) + 1);
		} else {
			Constant.PlaySound (Constant.SoundPath.INSUFFICIENT_FUNDS);
		}
	}

	/// <summary>
	/// Wraps at both ends: with 5 turrets, index 4 plus 1 gives 0, and index 0 minus 1 gives 4.
	/// </summary>
	private int _GetNextTurretIndex(int direction)
	{
		int newIndx = sortedTurretsIndex;

		newIndx += direction;
		if (newIndx > sortedTurrets.Length - 1) {
			newIndx = 0;
		} 

		if(newIndx < 0) {
			newIndx = sortedTurrets.Length - 1;
		}

		return newIndx;
	}

	public void __NavLevel(int direction) 
	{
		// This method does not clamp the level; the range is enforced only by the arrows'
		// interactable state set in _HandleNavTurretButtons.
		_SelectTurret (selectedTurret.GetCode (), selectedTurret.stats.currentLevel + direction);
	}

	public void __Preview(int slotNumber) 
	{
		// Clicking an empty slot does nothing; an occupied slot shows its turret at the default
		// level.
		int nextTurretCode = slotsOccupied [slotNumber];
		if (nextTurretCode == -1) {
			return;
		}
		_SelectTurret (nextTurretCode, _GetDefaultLevel (nextTurretCode));
	}

	/// <summary>
	/// Returns one level above the purchased level, capped at maxLevels - 1. With maxLevels 4:
	/// purchased 0 gives 1, 1 gives 2, and 3 stays 3.
	/// </summary>
	private int _GetDefaultLevel(int turretCode) {
		int turretLevelUnlocked = Constant.GetProgress ().GetTurretLevelsPurchased () [turretCode];

		// Try and get the next level turret selected, if its unlocked
		if (turretLevelUnlocked < (Constant.TURRET_PROPERTIES [turretCode].maxLevels - 1)) {
			turretLevelUnlocked++;
		}

		return turretLevelUnlocked;
	}

	public void __UnEquip(int slotNumber) 
	{
		// Locked or empty slots are ignored. Only the slot image and the map entry are reset, then
		// the buttons are refreshed.
		if (!slotsUI.ContainsKey (slotNumber) || slotsOccupied [slotNumber] == -1) {
			return;
		}

		Constant.PlaySound (Constant.SOUND_DROP, 1f);
		slotsUI [slotNumber].transform.Find("Image").gameObject.GetComponent<Image> ().sprite = null;
		slotsOccupied [slotNumber] = -1;
		_HandleNavTurretButtons ();
	}

	/// <summary>
	/// The same button toggles: it equips the turret into the first open slot, or removes it from
	/// the slot it occupies.
	/// </summary>
	public void __Equip() 
	{
		if (!_IsEquipped (selectedTurret.GetCode ())) {
			_Equip (true, selectedTurret.GetCode ());
		} else {
			__UnEquip (_GetEquippedSlotNumber (selectedTurret.GetCode ()));
		}
	}

	public void __UnlockSlot()
	{
		// A slot costs 300 coins. After the unlock the ChooseWeapons scene is loaded, otherwise
		// only the insufficient-funds sound plays.
		if (Constant.money >= 300) {
			Constant.RemoveMoney (300);
			Constant.UnlockSlot ();
			Utility.LoadScene ("ChooseWeapons");
		} else {
			Constant.PlaySound (Constant.SoundPath.INSUFFICIENT_FUNDS);
		}
	}
		
	public void __StartLevel()
	{
		if (!selectedAtLeastOneTurret()) {
			return;
		}
		Constant.SaveSelectedTurrets (slotsOccupied);
		Constant.PlaySound(Constant.SoundPath.CLICK, 1f);
		Utility.LoadScene ("RunLevel");
	}

	public void __Purchase()
	{
		// This method does not check funds; _HandlePurchaseButton disables the button when the
		// cost is above Constant.money.
		Constant.RemoveMoney (selectedTurret.stats.unlockCost);
		Constant.UnlockTurret (selectedTurret.GetCode (), selectedTurret.stats.currentLevel);

		Popup NewPopup = ((GameObject)Instantiate (Constant.GetObject("Prefabs/UI/Popups/PopupUnlockTurret"))).GetComponent<Popup>();

		// Change the Heading of the popup
		NewPopup.SetHeading(selectedTurret.stats.name + " Level " + selectedTurret.stats.currentLevel + " Unlocked!");

		// Change the image of the popup
		NewPopup.SetFeaturedImage(Constant.GetSprite(selectedTurret.stats.spritePath));

		// Fire off popup
		Constant.PlaySound (Constant.SOUND_BLESSING, 1f);
		Utility.ShowPopup(NewPopup);

		// Money is read after RemoveMoney, so the logged value is the balance after the purchase.
		Parameter[] LoadEventParameters = {
			new Parameter("UserID", Convert.ToString(Constant.GetProgress().GetUserID())),
			new Parameter("Turret", selectedTurret.stats.name),
			new Parameter("Level", selectedTurret.stats.currentLevel),
			new Parameter("Money", Convert.ToString(Constant.money))
		};

		FirebaseAnalytics.LogEvent (Constant.EVENT_UNLOCK_TURRET, LoadEventParameters);

		// Moves the view to the next level to buy; for example, after buying level 2 of a 4-level
		// turret it shows level 3.
		_SelectTurret (selectedTurret.GetCode (), _GetDefaultLevel (selectedTurret.GetCode ()));

		// Update UI
		int turretCode = selectedTurret.GetCode ();
		if (_IsEquipped (turretCode)) {
			int equippedNumber = _GetEquippedSlotNumber (turretCode);
			__UnEquip (equippedNumber);

			// The slot map is written directly instead of calling _Equip, so the turret returns to
			// the same slot number and the slot shows the new level's sprite and label.
			slotsOccupied [equippedNumber] = turretCode;
			_OccupyUiSlot (equippedNumber, turretCode);

			_HandleNavTurretButtons ();
		}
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

	private void _OccupyUiSlot(int slotNumber, int turretCode)
	{
		Image ChooseSlotImage = slotsUI[slotNumber].transform.Find("Image").gameObject.GetComponent<Image> ();

		string spritePath;
		int turretLevel = Constant.GetProgress ().GetTurretLevelsPurchased () [turretCode];
		// Levels 0 and 1 use the base sprite; higher levels use upgrades[level].spritePath.
		if (turretLevel <= 1) {
			spritePath = Constant.TURRET_PROPERTIES [turretCode].spritePath;
		} else {
			spritePath = Constant.TURRET_PROPERTIES [turretCode].upgrades[turretLevel].spritePath;
		}

		ChooseSlotImage.sprite = Constant.GetSprite(spritePath);
		ChooseSlotImage.preserveAspect = true;

		Text LevelNumberText = slotsUI[slotNumber].transform.Find("LevelBackground").Find("LevelNumber").GetComponent<Text> ();
		LevelNumberText.text = "Level " + turretLevel;
	}

	private void _Equip(bool playSound, int turretCode) 
	{
		// 0 means every unlocked slot is filled, so the turret is not equipped and no sound plays.
		int slotNumber = _GetFirstOpenSlot();
		if (slotNumber == 0) {
			return;
		}

		if (playSound) {
			Constant.PlaySound(Constant.SOUND_THUD_1, 1f);
		}

		slotsOccupied [slotNumber] = turretCode;

		_OccupyUiSlot(slotNumber, turretCode);
		_HandleNavTurretButtons ();
	}

	/// <summary>
	/// Returns the first key holding -1 in enumeration order, or 0 when there is none; callers
	/// treat 0 as "no open slot".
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

	private void _HandleSlots()
	{
		// Fresh dictionaries and an emptied slot list let the slots be rebuilt from current
		// progress.
		slotsOccupied = new Dictionary<int, int>();
		slotsUI = new Dictionary<int, GameObject>();

		Constant.DeleteChildren(slotsList.transform);

		_InitSlots();
		_GenerateSlots();
	}

	private void _InitSlots()
	{
		foreach (KeyValuePair<int, bool> entry in Constant.GetProgress().GetUnlockedSlots())
		{
			if (entry.Value) {
				slotsOccupied.Add(entry.Key, -1);
			}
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

			GameObject elementObj = (GameObject)Instantiate(Constant.GetObject(prefabPath));

			elementObj.transform.SetParent(slotsList.transform, false);
			elementObj.transform.localScale = new Vector3(1f, 1f, 1f); 

			Button dropButton = elementObj.GetComponent<Button>();
			if (kvp.Value) {
				slotsUI.Add (kvp.Key, elementObj);

				// Clicking an unlocked slot previews its turret; removing it goes through the
				// unequip button instead.
				dropButton.onClick.AddListener (delegate {
					__Preview(kvp.Key);
				});
			} else {
				dropButton.onClick.AddListener (delegate {
					__UnlockSlot();
				});
			}

		}
	}

	/// <summary>
	/// Creates one model per level key in upgradeMeshes and stores it under turrets[code][level].
	/// _SelectTurret looks models up by that key, so a level must be listed there to be viewable.
	/// Each model is renamed with a "_level" suffix, turned to face -180 degrees about Y and
	/// deactivated.
	/// </summary>
	private void _GenerateTurrets()
	{
		turrets = new Dictionary<int, Dictionary<int, TurretComponent>> ();
		foreach (KeyValuePair<int, Turret> kvp in Constant.TURRET_PROPERTIES)
		{
			Dictionary<int, TurretComponent> levelDict = new Dictionary<int, TurretComponent> ();

			foreach (KeyValuePair<int, string> upgradeMesh in kvp.Value.upgradeMeshes) 
			{ 

				TurretComponent newComponent = Turret.CreateTurretAtLevel (kvp.Key, upgradeMesh.Key);
				levelDict.Add (upgradeMesh.Key, newComponent);

				// set transform stuffs
				newComponent.transform.position = placeHolder.transform.position;
				newComponent.gameObject.name = newComponent.gameObject.name + "_" + upgradeMesh.Key;
				newComponent.transform.rotation = Quaternion.Euler (0f, -180f, 0);

				//don't let it run
				newComponent.gameObject.SetActive (false);

			}


			turrets.Add(kvp.Key, levelDict);

			placeHolder.SetActive (false);
		}
	}

	// Sort in the most logical way possible
	private void _SetSortedTurretList()
	{
		// The array holds every turret. Two passes over the cost-ordered query place each turret
		// exactly once: first those with a nonzero purchased level, then those at 0. For example,
		// A(100, owned), B(50) and C(200, owned) give A, C, B.
		sortedTurrets = new Turret[Constant.TURRET_PROPERTIES.Count];

		IOrderedEnumerable <KeyValuePair<int, Turret>> sortedDict = from entry in Constant.TURRET_PROPERTIES orderby entry.Value.cost ascending select entry;

		int turretListIndex = 0;
		foreach (KeyValuePair<int, Turret> pair in sortedDict)
		{ 
			if (Constant.GetProgress ().GetTurretLevelsPurchased () [pair.Value.turretCode] != 0) {
				sortedTurrets [turretListIndex] = pair.Value;
				turretListIndex += 1;
			}
		}

		foreach (KeyValuePair<int, Turret> pair in sortedDict)
		{ 
			if (Constant.GetProgress ().GetTurretLevelsPurchased () [pair.Value.turretCode] == 0) {
				sortedTurrets [turretListIndex] = pair.Value;
				turretListIndex += 1;
			}
		}
	}

	private void _SelectTurret(int turretCode, int turretLevel)
	{ 
		// Level 0 is shown as level 1, so an unpurchased turret displays its first level.
		if (turretLevel == 0) {
			turretLevel = 1; 
		}

		// Deactivates the previous model so only one turret is visible.
		if (selectedTurret != null) {
			selectedTurret.gameObject.SetActive (false);
		}
		selectedTurret = turrets[turretCode][turretLevel];
		selectedTurret.gameObject.SetActive (true);

		_ClearDetailsList ();
		_ShowDetail (selectedTurret.GetDetails ());

		_HandleNavTurretButtons ();
	}

	private void _LoadLastSelected()
	{
		// Cached turrets refill open slots in order without sound, not necessarily into their
		// saved slot numbers.
		foreach (KeyValuePair<int, int> entry in Constant.GetProgress().GetCachedSelectedTurrets())
		{
			if (entry.Value != -1) {
				_Equip(false, entry.Value);
			}
		}
	}

	private void _HandleNavTurretButtons()
	{
		// Selectable levels run from 1 to maxLevels - 1. With maxLevels 4, level 1 disables prev
		// and level 3 disables next.
		prevLevel.interactable = (selectedTurret.stats.currentLevel - 1 > 0);
		nextLevel.interactable = (selectedTurret.stats.currentLevel +  1 < selectedTurret.stats.maxLevels);

		bool isUnlocked = _isUnlocked (selectedTurret.GetCode ());
		bool isEquipped = _IsEquipped (selectedTurret.GetCode ());
		bool slotAvailable = !(_GetFirstOpenSlot () == 0);

		// Both buttons are hidden first, then exactly one is shown by the branches below.
		unequipButton.gameObject.SetActive (false);
		equipButton.gameObject.SetActive (false);
		equipButton.interactable = false;

		if (isEquipped) {
			unequipButton.gameObject.SetActive (true);
		} else if (!isUnlocked) {
			equipButton.gameObject.SetActive (true);
			equipButtonText.text = "Locked";
			equipButton.interactable = false;
		} else if (slotAvailable) {
			equipButton.gameObject.SetActive (true);
			equipButton.interactable = true;
			equipButtonText.text = "Equip";
		} else if (!slotAvailable) {
			equipButton.gameObject.SetActive (true);
			equipButton.interactable = false;
			equipButtonText.text = "No Open Slots";
		}

		_HandlePurchaseButton ();
	}

	private void _HandlePurchaseButton()
	{
		// Hide and initialize
		purchaseErrorText.text = "";
		purchaseButtonUnlocked.gameObject.SetActive (false);
		purchaseButton.gameObject.SetActive (true);

		// Four cases follow: the level is already owned; the level is more than one above the
		// owned level; the cost is above the money held; or the upgrade can be bought. For
		// example, owning level 1 while viewing 3 shows "Unlock level 2 First". Disabling sets the
		// Button component's enabled flag, not the GameObject's active state.
		int turretLevelUnlocked = Constant.GetProgress ().GetTurretLevelsPurchased () [selectedTurret.GetCode ()];

		// Prune down the possibilities
		if(selectedTurret.stats.currentLevel <= turretLevelUnlocked) {
			purchaseButtonUnlocked.gameObject.SetActive (true);
			purchaseButton.gameObject.SetActive (false);
			purchaseButtonUnlocked.transform.Find ("PurchaseCostDesc").GetComponent<Text> ().text = 
				(Constant.GetProgress ().GetTurretLevelsPurchased () [selectedTurret.GetCode ()] == selectedTurret.stats.maxLevels - 1)
				? "Fully Unlocked" 
				: "Unlocked";
		} else if(selectedTurret.stats.currentLevel - 1 > turretLevelUnlocked) {
			purchaseErrorText.text = "Unlock level " + (selectedTurret.stats.currentLevel - 1) + " First";
			purchaseButton.enabled = false;
			purchaseText.text = Convert.ToString (selectedTurret.stats.unlockCost);
		} else if(selectedTurret.stats.unlockCost > Constant.money) {
			purchaseErrorText.text = "Not Enough Coins";
			purchaseButton.enabled = false;
			purchaseText.text = Convert.ToString (selectedTurret.stats.unlockCost);
		} else {  // Upgrade can be made
			purchaseButton.enabled = true;
			purchaseText.text = Convert.ToString(selectedTurret.stats.unlockCost);
		}
	}

	// Unlocked Helpers

	private bool _isUnlocked(int turretCode)
	{
		// Reads the purchased level of selectedTurret's code; a level above 0 counts as unlocked.
		return Constant.GetProgress ().GetTurretLevelsPurchased () [selectedTurret.GetCode ()] > 0;
	}

	// Equipped Helpers

	private int _GetEquippedSlotNumber(int turretCode)
	{
		// Returns 0 when the turret is not in any slot; callers check _IsEquipped first.
		foreach (KeyValuePair<int, int> entry in slotsOccupied)
		{
			if (entry.Value == turretCode) {
				return entry.Key;
			}
		}

		return 0;
	}

	private bool _IsEquipped(int turretCode)
	{
		foreach (KeyValuePair<int, int> entry in slotsOccupied) 
		{
			if (entry.Value == turretCode) {
				return true;
			}
		}

		return false;
	}

	// Details helpers

	private void _ShowDetail(List<Detail> details)
	{ 
		// Each generated detail is followed by a border prefab in the list.
		detailTitle.text = "Level " + selectedTurret.stats.currentLevel;

		foreach (Detail detail in details)
		{
			GameObject obj = detail.Generate ();
			obj.transform.SetParent(detailsList.transform, false);

			GameObject border = (GameObject)Instantiate (Constant.GetObject ("Prefabs/UI/DetailsList/DetailBorder"));
			border.transform.SetParent (detailsList.transform, false);
		}
	}

	private void _ClearDetailsList() 
	{
		foreach (Transform child in detailsList.transform) {
			// Unity's Destroy removes these children at the end of the frame.
			Destroy(child.gameObject);
		}
	}
}


/// <summary>
/// Groups several details into one entry: it builds the DetailMultiple container and generates each
/// child detail into the container's "Content" child.
/// </summary>
public class DetailMultiple : Detail
{
	public List<Detail> details; 

	public DetailMultiple(List<Detail> details)
	{
		this.details = details;
	}

	public override GameObject Generate()
	{ 
		GameObject objContainer = (GameObject)UnityEngine.Object.Instantiate(Constant.GetObject("Prefabs/UI/DetailsList/DetailMultiple"));
		Transform contentContainerTransform = objContainer.transform.Find ("Content");

		foreach (Detail detail in details) 
		{
			GameObject obj = detail.Generate ();
			obj.transform.SetParent (contentContainerTransform, false);
		}

		return objContainer;
	}
}
