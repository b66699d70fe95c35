/*
 * Serializable tuning values stored in MapFile; GetWaveGenerationSettings creates an instance with
 * these defaults when the field is null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WaveGenerationSettings
{
    public int maxUnitTypesPerWave = 4;
    public int wavesToGenerate = 30;
    public float waveIncreaseDifficultyAmount = 1.05f;
    public float waveStartAllowedDifficulty = 15f;
    public float buffRate = 0.2f;
    public float startingMoney = 100;
    public List<int> unitTypesAllowed = new List<int>();
}
