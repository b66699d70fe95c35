using System;

/// <summary>
/// One level of a world, as listed in Levels.xml; saved with the player's progress.
/// </summary>
[Serializable]
public class Level {
	public int number;
	public int worldNumber;

	public Level(int number, int worldNumber){
		this.number = number;
		this.worldNumber = worldNumber;
	}
}
