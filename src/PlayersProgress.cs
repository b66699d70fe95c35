using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saved player state; consumables stay null until GetConsumables fills them.
/// </summary>
[System.Serializable]
public class PlayersProgress {
	public int worldNumber = 1;
	public int lastLevelBeaten;
	public float money;
	public Dictionary<int, Dictionary<int, int>> levelStars;
	public Dictionary<int, int> turretLevelsPurchased;
	Dictionary<int, bool> turretSlotsUnlocked;
	private Dictionary<int, int> consumables;
	private int userID;

	public PlayersProgress () {
		this.levelStars = new Dictionary<int, Dictionary<int, int>>();
		this.cachedSelectedTurrets = new Dictionary<int, int> ();
		this.turretSlotsUnlocked = new Dictionary<int, bool>();
		this.turretLevelsPurchased = new Dictionary<int, int>();
		foreach(KeyValuePair<int, Turret> turret in Constant.TURRET_PROPERTIES) {
			this.turretLevelsPurchased.Add(turret.Key, turret.Value.defaultLockedLevel);
		}
		foreach(KeyValuePair<int, bool> slot in Constant.TURRET_DEFAULT_LOCKED_SLOTS) {
			this.turretSlotsUnlocked.Add(slot.Key, slot.Value);
		}
		// Marks every known level as unplayed (-1) so the star lookups below do not hit missing
		// keys.
		this.EnsureLevelStarsEntry();
	}

	public int GetUserID() {
		// 0 means unset; Random.Range excludes 1000000, and a draw of 0 is drawn again on the next
		// call.
		if(this.userID == 0) {
			this.userID = UnityEngine.Random.Range (0, 1000000);
		}
		return this.userID;
	}

	// when we've updated the database structure, all the turret slot's value defaults
	// so we can use this function to reset them
	public void RebuildSlots() {
		// Discards every unlocked slot and restores the default locked state.
		turretSlotsUnlocked = new Dictionary<int, bool>();
		foreach(KeyValuePair<int, bool> slot in Constant.TURRET_DEFAULT_LOCKED_SLOTS) {
			this.turretSlotsUnlocked.Add(slot.Key, slot.Value);
		}
	}

	public void AddConsumable(int consumableId) {
		// Needs GetConsumables to have run first, or consumables is still null.
		if(!this.consumables.ContainsKey(consumableId)) {
			this.consumables.Add (consumableId, 0);
		}
		this.consumables [consumableId] ++;
		SaveLoad.Save ();
	}

	public void UseConsumable(int consumableId) {
		// The id must already be present; its entry is removed when it reaches zero.
		this.consumables[consumableId]--;
		if(this.consumables[consumableId] == 0) {
			this.consumables.Remove(consumableId);
		}
		SaveLoad.Save ();
	}

	public Dictionary<int, int> GetConsumables() {
		// The three of each only fills a null dictionary, so ids removed at zero are not restored.
		if(this.consumables == null) {
			this.consumables = new Dictionary<int, int>();
			foreach(KeyValuePair<int, ConsumableTemplate> consumableTemplate in Constant.CONSUMABLE_PROPERTIES) {
				this.consumables.Add (consumableTemplate.Key, 3);
			}
		}
		return this.consumables;
	}

	SavedGame savedGame;
	public SavedGame GetSavedGame(){
		return this.savedGame;
	}
	public void SetSavedGame(SavedGame savedGame){
		this.savedGame = savedGame;
	}

	// make sure the player's progress file has an entry for all available levels
	public void EnsureLevelStarsEntry(){
		foreach (KeyValuePair<int, World> worldEntry in Constant.GetWorlds()) {
			if (!levelStars.ContainsKey (worldEntry.Value.number)) {
				levelStars.Add(worldEntry.Value.number, new Dictionary<int, int>());
			}
			foreach(Level level in worldEntry.Value.GetLevels ()) {
				// Existing star counts are never overwritten; only missing worlds and levels are
				// added.
				if(!levelStars[worldEntry.Value.number].ContainsKey(level.number)) {
					levelStars[worldEntry.Value.number][level.number] = -1;
				}
			}
		}
	}

	// Get the latest unlocked world in the player's list
	// This will send the player to the latest unlocked world, defaulting to the first world
	public int GetCurrentWorld() {
		int latestUnlockedWorld = 1;
		foreach (KeyValuePair<int, World> worldEntry in Constant.GetWorlds()) {
			// Returns the last unlocked world in dictionary order, or 1 if none.
			if(IsWorldUnlocked(worldEntry.Value.number)) {
				latestUnlockedWorld = worldEntry.Value.number;
			}
		}

		return latestUnlockedWorld;
	}

	public bool IsWorldUnlocked(int worldNumber) {
		if(!Constant.GetWorlds().ContainsKey(worldNumber)) {
			return false;
		}
		int previousWorldNumer = worldNumber - 1;
		if(!Constant.GetWorlds().ContainsKey(previousWorldNumer)) { // there is no previous world
			return true;
		}

		// World N opens when every level of N-1 has a star and N-1 has at least 80% of its stars.
		if(!this.BeatAllLevelsInWorld(previousWorldNumer)) {
			return false;
		}
		return this.GetWorldsStarsEarned(previousWorldNumer) >= this.GetRequiredStarsAmount(previousWorldNumer);
	}

	// how many stars does the player need to unlock the next world?
	public int GetRequiredStarsAmount(int worldNumber){
		return (int)System.Math.Floor(Constant.REQUIRED_STARS_PERCENTAGE * this.GetTotalWorldsStars (worldNumber)); // 80% of all stars are required to unlock next world
	}

	public void AddLevel(int worldNumber, int levelNumber, int starsEarned){
		// Keeps the best result, so replaying with fewer stars never lowers it.
		this.levelStars[worldNumber][levelNumber] = starsEarned > this.levelStars[worldNumber][levelNumber] ? starsEarned : this.levelStars[worldNumber][levelNumber];
	}

	// has every level in a world been beaten (1 stars or more)?
	public bool BeatAllLevelsInWorld(int worldNumber){
		foreach (Level level in Constant.GetWorld(worldNumber).GetLevels ()) {
			if (this.GetLevelsStarsEarned (level) <= 0) {
				return false;
			}
		}
		return true;
	}

	// how many total stars are in a world?
	public int GetTotalWorldsStars(int worldNumber){
		return Constant.GetWorld(worldNumber).GetLevels ().Count * 3;
	}

	// how many stars has the player collected in the specified world?
	public int GetWorldsStarsEarned(int worldNumber) {
		int stars = 0;
		foreach (Level level in Constant.GetWorld(worldNumber).GetLevels ()) {
			// Unplayed levels add -1; IsWorldUnlocked only calls this after every level has a
			// star.
			stars += GetLevelsStarsEarned (level);
		}
		return stars;
	}

	// how many stars has the player earned in a level?
	public int GetLevelsStarsEarned(Level level){
		return this.levelStars [level.worldNumber][level.number];
	}

	public bool IsLevelUnlocked(Level level){
		// Level 1 is always open; any other needs a star on the level numbered one lower.
		return (level.number <= 1) || (this.levelStars [level.worldNumber][level.number - 1] > 0);
	}

	public void UnlockTurret(int turretID, int level) {
		if(!this.turretLevelsPurchased.ContainsKey(turretID)) {
			this.turretLevelsPurchased.Add (turretID, 0);
		}
		this.turretLevelsPurchased [turretID] = level;
	}

	// get the first locked slot
	private int _GetFirstLockedSlot() {
		foreach(KeyValuePair<int, bool> slot in this.turretSlotsUnlocked) {
			if(!slot.Value) {
				return slot.Key;
			}
		}
		// 0 means no slot is locked, so a slot with id 0 is never unlocked.
		return 0;
	}

	public void UnlockSlot() {
		int slotId = this._GetFirstLockedSlot();
		if (slotId != 0) { // if we have an unlocked (locked) slot
			this.turretSlotsUnlocked[slotId] = true; // unlock the slot
		}
	}

	public Dictionary<int, bool> GetUnlockedSlots() {
		return this.turretSlotsUnlocked;
	}

	public Dictionary<int, int> GetTurretLevelsPurchased() {
		return this.turretLevelsPurchased;
	}

	private Dictionary<int, int> cachedSelectedTurrets;
	public Dictionary<int, int> GetCachedSelectedTurrets() {
		// An empty selection counts as unset and gets the default mapping.
		if(this.cachedSelectedTurrets == null || this.cachedSelectedTurrets.Count < 1) { // if this hasn't been set yet or the array is empty
			this.cachedSelectedTurrets = new Dictionary<int, int> () { { 1, Constant.TURRET_BASIC }, { 2, Constant.TURRET_MORTAR }, { 3, Constant.TURRET_DAMAGE_BOOST }, { 4, Constant.TURRET_GATLING }, { 5, Constant.TURRET_ICE } };
		}
		return this.cachedSelectedTurrets;
	}

	public void SetCachedSelectedTurrets(Dictionary<int, int> cache) {
		this.cachedSelectedTurrets = cache;
	}

	public void SetMoney(float money) {
		this.money = money;
	}

	public float GetMoney() {
		return this.money;
	}
}
