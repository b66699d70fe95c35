/*
 * Holds a world's number, title and levels, plus an optional map string split into a world and
 * level pair; LoadMap loads that map into the scene and does nothing when no map is set.
 */
using System;
using System.Collections.Generic;

public class World {
	public string name;
	public int number;
	public List<Level> levels;
	public string map;
	int mapLevel=0, mapWorld=0;

	public World(int number, string name, List<Level> levels, string map){
		this.number = number;
		this.name = name;
		this.levels = levels;
		this.map = map;
		// custom map if set
		if (map != null){
			// For example, "2-5" gives mapWorld 2 and mapLevel 5.
			string[] mapStats = map.Split ('-');
			this.mapWorld = Convert.ToInt32 (mapStats [0]);
			this.mapLevel = Convert.ToInt32 (mapStats [1]);
		}
	}

	// search for a level by it's number
	public Level GetLevel(int levelNumber){
		foreach (Level level in this.GetLevels()) {
			if (level.number == levelNumber) {
				return level;
			}
		}
		// Null when no level in the list has that number.
		return null;
	}

	public List<Level> GetLevels(){
		return this.levels;
	}

	public string GetTitle(){
		return this.name;
	}

	public void LoadMap(){
		if (this.map != null){
			Constant.GetMap ().LoadMap (this.mapWorld, this.mapLevel);
		}
	}
}
