/*
 * Builds enemy waves by spending a growing difficulty budget on random groups of units. Run resets
 * the budget to waveStartAllowedDifficulty and fills waves 1 to wavesToGenerate in order. Each
 * wave repeatedly picks an affordable unit type, then a count that fits the remaining budget, and
 * adds that group with the current spawn rate and buff. Between waves the budget is multiplied by
 * waveIncreaseDifficultyAmount, the rate falls and the buff rises. Public settings and the unit
 * pool are read during Run, so set them before calling it.
 */
using System.Collections.Generic;
using System.Linq;
    using System.Collections;
    using UnityEngine;
public class GenerateWaves
{
    public float waveCurretAllowedDifficulty;

    private Dictionary<int,Wave> waves;
    public int maxUnitTypesPerWave = 4;
    public int wavesToGenerate = 30;
    public float waveIncreaseDifficultyAmount = 1.05f;
    public float waveStartAllowedDifficulty = 15f;
    public float buffRate = 0.2f;
    private float currentBuff = 1f;
    /// <summary>
    /// Every group in a wave shares one rate: wave 1 gets 0.6, wave 2 gets 0.55, and the rate is
    /// held at 0.2 once reached. Run resets neither this nor currentBuff.
    /// </summary>
    private float currentRate = 0.6f;
    private ArrayList units = new ArrayList();
    
    public GenerateWaves()
    {
        // The pool starts as every unit code in UNIT_PROPERTIES until SetAvalibleUnits replaces
        // it.
        this.waves = new Dictionary<int, Wave>();
        foreach(KeyValuePair<int,Unit> unit in Constant.UNIT_PROPERTIES)
        {
            units.Add(unit.Value.unitCode);
        }
    }
    public void SetAvalibleUnits(ArrayList units)
    {
        this.units = units;
        
    }
    public Dictionary<int,Wave> Run()
    {
        this.waveCurretAllowedDifficulty = this.waveStartAllowedDifficulty;
        _GenerateWaves();
        return this.waves;
    }
    private void _GenerateWaves()
    {
        for(int i = 1;i<=this.wavesToGenerate;i++)
        {
            Wave newWave = _GenerateWave(i);
            this.waves.Add(i,newWave);
            // With the defaults the budget is 15 for wave 1, 15.75 for wave 2 and about 16.54 for
            // wave 3.
            this.waveCurretAllowedDifficulty *= this.waveIncreaseDifficultyAmount;
            if((this.currentRate -= 0.05f) < 0.2f)
            {
                this.currentRate = 0.2f;
            }
            this.currentBuff += buffRate;
        }
    }
    private Wave _GenerateWave(int waveNumber)
    {
        Wave newWave = new Wave();
        float difficultyLevel = 0f;
        while(difficultyLevel < this.waveCurretAllowedDifficulty)
        {
            int unitCode = _GetRandomUnitCode(difficultyLevel,newWave);
            if(unitCode == -1)
            {
                // -1 means no allowed type is cheaper than what is left, so the wave ends under
                // budget.
                return newWave;
            }
            int unitCount = _GetRandomUnitCount(unitCode,difficultyLevel);

            if(unitCount == 0)
            {
                continue;
            }
            newWave.AddSubWave(unitCode,unitCount,this.currentRate,this.currentBuff);
            difficultyLevel += _GetSubWaveDifficulty(unitCode,unitCount);
        }
        return newWave;
    }
    private float _GetSubWaveDifficulty(int unitCode,int count)
    {
        return Constant.UNIT_PROPERTIES[unitCode].points * count;
    }
    private int _GetRandomUnitCount(int unitCode, float currentDifficulty)
    {
        // Units are presumed to have a difficulty level per unit
        float unitPoints = Constant.UNIT_PROPERTIES[unitCode].points;
        // Get the remaining difficulty level
        float difficultyLeft = this.waveCurretAllowedDifficulty - currentDifficulty;
        // Total alowed units of this type get converted to ints
        float unitCountAllowed = difficultyLeft/unitPoints;
        // If under 1 dont add any of this unit to the wave
        if(unitCountAllowed < 1f)
        {
            return 0;
        }
        // Unity's integer Range excludes its upper bound: 15 points left and a 4-point unit give
        // 3.75, so the count is 1 or 2.
        return Random.Range(1, (int)unitCountAllowed);
    }
    private int _GetRandomUnitCode(float currentDifficulty, Wave wave)
    {
        float difficultyLeft = this.waveCurretAllowedDifficulty - currentDifficulty;
        ArrayList allowedUnits = new ArrayList();
        foreach(int unitCode in this.units)
        {
                // A type fits only if one unit costs strictly less than what is left; once the
                // wave holds maxUnitTypesPerWave types, only types already in it fit.
                if(Constant.UNIT_PROPERTIES[unitCode].points < difficultyLeft)
                {
                    if(wave.GetUnitTypeCount() >= this.maxUnitTypesPerWave)
                    {
                        if(wave.HasUnitType(unitCode))
                        {
                            allowedUnits.Add(Constant.UNIT_PROPERTIES[unitCode]);
                        }else{
                            continue;
                        }
                    }else{
                        allowedUnits.Add(Constant.UNIT_PROPERTIES[unitCode]);
                    }
                }
        }
        if(allowedUnits.Count == 0)
        {
         return -1;
        }
        return ((Unit)allowedUnits[Random.Range(0,allowedUnits.Count)]).unitCode;
    }
}
