/*
 * Regenerates and saves the waves of every level in every world, carrying difficulty settings and
 * unlocked unit types forward from level to level. For each level it first adds the units that
 * level unlocks. It then hands the current settings and unit list to a fresh GenerateWaves,
 * records them in the map file, advances them by a fixed step, and saves the generated waves.
 * Settings only grow and units are never removed, so later levels get larger budgets and keep
 * every earlier unlock.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ReGenerateAllWaves
{
    public ReGenerateAllWaves()
    {
        // Keys are world number, then level number, then the unit codes first added at that level;
        // world 1 level 1 starts with soldiers and goblins.
        unlockUnits.Add(1, new Dictionary<int,List<int>> {
            { 1, new List<int>{Constant.UNIT_SOLDIER,Constant.UNIT_GOBLIN}},
            { 2, new List<int>{Constant.UNIT_RINO}},
            { 4, new List<int>{Constant.UNIT_ALIEN}},
            { 7, new List<int>{Constant.UNIT_MONSTER}}
        });
        unlockUnits.Add(2, new Dictionary<int,List<int>>{
            { 1, new List<int>{Constant.UNIT_DEVIL}},
            { 6, new List<int>{Constant.UNIT_ZOMBIE}}
        });
        unlockUnits.Add(3, new Dictionary<int,List<int>>{
            { 1, new List<int>{Constant.UNIT_HEALER}},
            { 3, new List<int>{Constant.UNIT_TRANSPORTER}},
            { 4, new List<int>{Constant.UNIT_GOLEM}}
        });
        currentStartAllowedDifficulty = this.levelOneStartAllowedDifficulty;
        currentIncreaseDifficultyAmount = this.levelOneIncreaseDifficultyAmount;
        currentBuffRate = this.levelOneBuffRate;
    }
    private Dictionary<int, Dictionary<int,List<int>>> unlockUnits = new Dictionary<int,Dictionary<int,List<int>>>();
    private float levelOneStartAllowedDifficulty = 4.6f;
    private float levelOneIncreaseDifficultyAmount = 1.05f;
    private float levelOneBuffRate = .25f;
    private float eachLevelStartAllowedDifficultyGrowth = .02f;
    private float eachLevelIncreaseDifficultyAmountGrowth = .002f;
    private float eachLevelBuffRateGrowth = .025f;

    private float currentStartAllowedDifficulty;
    private float currentIncreaseDifficultyAmount;
    private float currentBuffRate;

    private ArrayList currentAllowedUnits = new ArrayList();

    public void Generate()
    {
        foreach(KeyValuePair<int,World> world in Constant.GetWorlds())
        {
            World _world = world.Value;
            foreach(Level level in _world.GetLevels())
            {
                MapFile file = MapFile.GetMapFile(_world.number,level.number);
                // A new generator per level means its spawn rate and buff start from their initial
                // values on every level.
                GenerateWaves generator = new GenerateWaves();

                // Units are added before the settings call so a level can use the units it unlocks
                // itself.
                AddInAllowedUnits(_world.number,level.number);
                SetWaveGeneratorSettings(generator,file);

                file.waves = generator.Run().Values.ToList();
				file.Save( _world.number, level.number, true );
            }
        }
    }
    private void SetWaveGeneratorSettings(GenerateWaves waveGenerator, MapFile mapFile)
    {
        waveGenerator.waveIncreaseDifficultyAmount = currentIncreaseDifficultyAmount;
        waveGenerator.waveStartAllowedDifficulty = currentStartAllowedDifficulty;
        waveGenerator.buffRate = currentBuffRate;
        // The generator receives this same list object, which later levels keep appending to.
        waveGenerator.SetAvalibleUnits(currentAllowedUnits);
        WaveGenerationSettings settings = mapFile.GetWaveGenerationSettings();
        settings.waveIncreaseDifficultyAmount = currentIncreaseDifficultyAmount;
        settings.waveStartAllowedDifficulty = currentStartAllowedDifficulty;
        settings.buffRate = currentBuffRate;
        settings.unitTypesAllowed = currentAllowedUnits.Cast<int>().ToList();
        mapFile.SetWaveGenerationSettings(settings);
        // Each call advances by a fixed fraction of the level-one values: increase 1.05 to 1.0521,
        // start 4.6 to 4.692, buff rate 0.25 to 0.25625. It must therefore be called once per
        // level.
        currentIncreaseDifficultyAmount += (levelOneIncreaseDifficultyAmount * eachLevelIncreaseDifficultyAmountGrowth);
        currentStartAllowedDifficulty += (levelOneStartAllowedDifficulty * eachLevelStartAllowedDifficultyGrowth);
        currentBuffRate += (levelOneBuffRate * eachLevelBuffRateGrowth);
    }
    private void AddInAllowedUnits(int world,int level)
    {
        if(!this.unlockUnits.ContainsKey(world))
        {
            return;
        }
        if(!this.unlockUnits[world].ContainsKey(level))
        {
            return;
        }
        foreach(int unit in this.unlockUnits[world][level])
        {
            this.currentAllowedUnits.Add(unit);
        }
    }
}
