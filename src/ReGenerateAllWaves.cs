using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ReGenerateAllWaves
{
    public ReGenerateAllWaves()
    {
        unlockUnits.Add(1, new Dictionary<int,List<int>> {
            { 1, new List<int>{(int)Constant.BALL_NORMAl_UNIT,Constant.MARSHAL_CODE}},
            { 2, new List<int>{Constant.STUNNER_CODE}},
            { 4, new List<int>{Constant.LOW_SLIMY_UNIT}},
            { 7, new List<int>{Constant.MED_NORMAL_UNIT}}
        });
        unlockUnits.Add(2, new Dictionary<int,List<int>>{
            { 1, new List<int>{Constant.GEN_UNIT_MED}},
            { 6, new List<int>{Constant.BOSS_ONE}}
        });
        unlockUnits.Add(3, new Dictionary<int,List<int>>{
            { 1, new List<int>{Constant.GEN_UNIT_MED_SPEED}},
            { 3, new List<int>{Constant.GEN_UNIT_MED_SPEED_SHIELD}},
            { 4, new List<int>{Constant.GEN_UNIT_MOST}}
        });
        currentSAD = this.levelOneSAD;
        currentSADIA = this.levelOneSADIA;
        currentBR = this.levelOneBR;
    }
    private Dictionary<int, Dictionary<int,List<int>>> unlockUnits = new Dictionary<int,Dictionary<int,List<int>>>();
    private float levelOneSAD = 4.6f;
    private float levelOneSADIA = 1.05f;
    private float levelOneBR = .25f;
    private float eachLevelSADR = .02f;
    private float eachLevelSADIAR = .002f;
    private float eachLevelBRR = .025f;

    private float currentSAD;
    private float currentSADIA;
    private float currentBR;

    private ArrayList currentAllowedUnits = new ArrayList();

    public void Generate()
    {
        foreach(KeyValuePair<int,World> world in Constant.GetWorlds())
        {
            World _world = world.Value;
            foreach(Level level in _world.GetLevels())
            {
                MapFile file = MapFile.GetMapFile(_world.number,level.number);
                GenerateWaves generator = new GenerateWaves();

                AddInAllowedUnits(_world.number,level.number);
                SetWaveGeneratorSettings(generator,file);

                file.waves = generator.Run().Values.ToList();
				file.Save( _world.number, level.number, true );
            }
        }
    }
    private void SetWaveGeneratorSettings(GenerateWaves waveGenerator, MapFile mapFile)
    {
        waveGenerator.waveIncreaseDifficultyAmount = currentSADIA;
        waveGenerator.waveStartAllowedDifficulty = currentSAD;
        waveGenerator.buffRate = currentBR;
        waveGenerator.SetAvalibleUnits(currentAllowedUnits);
        WaveGenerationSettings settings = mapFile.GetWaveGenerationSettings();
        settings.waveIncreaseDifficultyAmount = currentSADIA;
        settings.waveStartAllowedDifficulty = currentSAD;
        settings.buffRate = currentBR;
        settings.unitTypesAllowed = Enumerable.ToList(Enumerable.Cast<int>(currentAllowedUnits));
        mapFile.SetWaveGenerationSettings(settings);
        currentSADIA += (levelOneSADIA * eachLevelSADIAR);
        currentSAD += (levelOneSAD * eachLevelSADR);
        currentBR += (levelOneBR * eachLevelBRR);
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
