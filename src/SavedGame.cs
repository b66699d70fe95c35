/*
 * Serializable snapshot of an in-progress level: lives, wave, money, level and each placed
 * turret's code, upgrade level and position.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SavedGame
{
   public int lives;
   public int waveNumber;
   public float money;
   public Level level;
   public List<TurretState> turrets;
}
[System.Serializable]
public class TurretState
{
    public int turretCode;
    public int levelUpgraded;
    public Position location;
}
