/*
 * An editor screen for generating enemy waves and storing them in a map file. Start builds one
 * toggle per unit type and fills the fields with GenerateWaves defaults. __Generate reads the
 * fields and the enabled units into a GenerateWaves, runs it and redraws the wave list. The waves
 * dictionary is shared by the list display, GetGeneratedWaves and __Save, and Load refills it from
 * a MapFile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WaveTool : MonoBehaviour {
  public InputField levelNumber;
  public InputField worldNumber;
  public InputField wavesToGenerate;
  public InputField waveIncreaseDifficultyAmount;
  public InputField waveStartAllowedDifficulty;
  public InputField maxUnitTypesPerWave;
  public InputField startingMoney;
  public InputField buffRate;
  private GameObject waveScrollList;
  private GameObject waveScrollListContent;
  private GameObject unitToggles;

  /// <summary>
  /// Maps wave number to wave. Load numbers the waves from 1; __Generate keeps whatever keys
  /// GenerateWaves.Run returns.
  /// </summary>
  Dictionary<int, Wave> waves = new Dictionary<int, Wave>();
  /// <summary>
  /// Maps unit code to its toggle. It is filled once in _GenerateUnitToggles and read as the
  /// allowed-unit selection.
  /// </summary>
  Dictionary<int, Toggle> unitToToggles = new Dictionary<int, Toggle>();

  public void Awake() {
    waveScrollList = GameObject.Find("WaveList");
    waveScrollListContent = waveScrollList.transform.Find("Content").gameObject;
    unitToggles = GameObject.Find("UniitToggles");
  }

  // Use this for initialization
  public void Start() {
    // Empties both containers, so new toggles and wave items are not added alongside whatever the
    // containers already hold.
    Constant.DeleteChildren(waveScrollListContent.transform);
    Constant.DeleteChildren(unitToggles.transform);
    _GenerateUnitToggles();

    //Defaults
    GenerateWaves generator = new GenerateWaves();
    // Starting money gets no generator default here and keeps its field text until Load sets it.
    wavesToGenerate.text = Convert.ToString(generator.wavesToGenerate);
    waveIncreaseDifficultyAmount.text = Convert.ToString(generator.waveIncreaseDifficultyAmount);
    waveStartAllowedDifficulty.text = Convert.ToString(generator.waveStartAllowedDifficulty);
    maxUnitTypesPerWave.text = Convert.ToString(generator.maxUnitTypesPerWave);
    buffRate.text = Convert.ToString(generator.buffRate);
  }

  void _GenerateUnitToggles() {
    foreach (KeyValuePair<int, Unit> entry in Constant.UNIT_PROPERTIES) {
      Unit unit = entry.Value;

      // Each unit gets one toggle item showing its sprite and name; Add throws if two units share
      // a unit code.
      GameObject unitToggleItem = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/WaveTool/UnitToggle"));
      unitToggleItem.transform.Find("Image").gameObject.GetComponent<Image>().sprite = Constant.GetSprite(unit.spritePath);
      unitToggleItem.transform.Find("Toggle").Find("Label").gameObject.GetComponent<Text>().text = unit.name;
      unitToggleItem.transform.SetParent(unitToggles.transform, false);
      unitToggleItem.transform.localScale = new Vector3(1, 1, 1);
      unitToToggles.Add(unit.unitCode, unitToggleItem.transform.Find("Toggle").gameObject.GetComponent<Toggle>());
    }
  }

  /// <summary>
  /// Appends items without clearing first, so callers delete the old children beforehand, as
  /// __Generate and Load do.
  /// </summary>
  void _PopulateWaveScrollList() {
    foreach (KeyValuePair<int, Wave> entry in waves) {
      GameObject waveItem = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/WaveTool/WaveItem"));
      waveItem.transform.SetParent(waveScrollListContent.transform, false);
      waveItem.transform.localScale = new Vector3(1, 1, 1);
      waveItem.transform.Find("WaveNumber").GetComponent<Text>().text = Convert.ToString(entry.Key);

      GameObject content = waveItem.transform.Find("Content").gameObject;
      Constant.DeleteChildren(content.transform);
      // The buff shown is the last sub-wave's, and stays 0 for a wave with no sub-waves.
      float buff = 0;
      foreach (SubWave subWave in entry.Value.subWaveList) {
        GameObject subWaveItem = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/WaveTool/SubWaveItem"));
        subWaveItem.transform.SetParent(content.transform, false);
        subWaveItem.transform.localScale = new Vector3(1, 1, 1);

        // The sprite is found by the sub-wave's unit code in UNIT_PROPERTIES.
        subWaveItem.transform.Find("WaveInfoItemSprite").gameObject.GetComponent<Image>().sprite = Constant.GetSprite(Constant.UNIT_PROPERTIES[subWave.unit].spritePath);
        subWaveItem.transform.Find("WaveInfoItemCount").gameObject.GetComponent<InputField>().text = Convert.ToString(subWave.count);
        buff = subWave.buff;
      }
      waveItem.transform.Find("BuffRate").GetComponent<Text>().text = Convert.ToString(Constant.RoundFloat(buff, 2));
    }
  }

  public void __Generate() {
    Constant.DeleteChildren(waveScrollListContent.transform);
    GenerateWaves generator = new GenerateWaves();
    generator.SetAvalibleUnits(_GetAvalibleUnits());
    // Convert.ToInt32 and float.Parse throw a FormatException on text that isn't a number, so the
    // generator runs only when every field parses.
    generator.wavesToGenerate = Convert.ToInt32(wavesToGenerate.text);
    generator.maxUnitTypesPerWave = Convert.ToInt32(maxUnitTypesPerWave.text);
    generator.waveIncreaseDifficultyAmount = float.Parse(waveIncreaseDifficultyAmount.text);
    generator.waveStartAllowedDifficulty = float.Parse(waveStartAllowedDifficulty.text);
    generator.buffRate = float.Parse(buffRate.text);
    // Replaces the previous waves entirely.
    waves = generator.Run();
    _PopulateWaveScrollList();
  }

  /// <summary>
  /// Returns the unit codes of the toggles that are on, boxed as ints in an ArrayList; __Save casts
  /// them back with Cast&lt;int&gt;.
  /// </summary>
  ArrayList _GetAvalibleUnits() {
    ArrayList allowedUnits = new ArrayList();
    foreach (KeyValuePair<int, Toggle> entry in unitToToggles) {
      if (entry.Value.isOn) {
        allowedUnits.Add(entry.Key);
      }
    }
    return allowedUnits;
  }

  void _SetAvalibleUnits(ArrayList allowedUnits) {
    foreach (KeyValuePair<int, Toggle> entry in unitToToggles) {
      // Units missing from the list are switched off, so the toggles match the given selection
      // exactly.
      entry.Value.isOn = allowedUnits.Contains(entry.Key);
    }
  }

  public List<Wave> GetGeneratedWaves() {
    return waves.Values.ToList();
  }

  public float GetStartingMoney() {
    return float.Parse(startingMoney.text);
  }

  public void __Save(MapFile mapFile) {
    mapFile.waves = waves.Values.ToList();
    mapFile.startingMoney = float.Parse(startingMoney.text);
    WaveGenerationSettings settings = new WaveGenerationSettings();
    // Records the number of waves held, not the text of the wavesToGenerate field.
    settings.wavesToGenerate = waves.Values.Count;
    settings.maxUnitTypesPerWave = Convert.ToInt32(maxUnitTypesPerWave.text);
    settings.waveIncreaseDifficultyAmount = float.Parse(waveIncreaseDifficultyAmount.text);
    settings.waveStartAllowedDifficulty = float.Parse(waveStartAllowedDifficulty.text);
    settings.buffRate = float.Parse(buffRate.text);
    settings.startingMoney = float.Parse(startingMoney.text);
    settings.unitTypesAllowed = _GetAvalibleUnits().Cast<int>().ToList();
    mapFile.SetWaveGenerationSettings(settings);
  }

  public void Load(MapFile mapFile) {
    List<Wave> allWaves = mapFile.waves;
    _SetWaveGenerationSettings(mapFile.GetWaveGenerationSettings());

    // A map without waves loads as an empty list and leaves the scroll list empty.
    if (allWaves == null) {
      allWaves = new List<Wave>();
    }

    // Renumbers the waves in list order, so three saved waves get keys 1 to 3.
    int index = 1;
    waves = new Dictionary<int, Wave>();
    foreach (Wave wave in allWaves) {
      waves.Add(index, wave);
      index++;
    }

    Constant.DeleteChildren(waveScrollListContent.transform);
    _PopulateWaveScrollList();
  }

  void _SetWaveGenerationSettings(WaveGenerationSettings settings) {
    wavesToGenerate.text = Convert.ToString(settings.wavesToGenerate);
    waveIncreaseDifficultyAmount.text = Convert.ToString(settings.waveIncreaseDifficultyAmount);
    waveStartAllowedDifficulty.text = Convert.ToString(settings.waveStartAllowedDifficulty);
    maxUnitTypesPerWave.text = Convert.ToString(settings.maxUnitTypesPerWave);
    buffRate.text = Convert.ToString(settings.buffRate);
    startingMoney.text = Convert.ToString(settings.startingMoney);
    // Copies the saved unit codes into an ArrayList, so _SetAvalibleUnits can check each toggle
    // key against them.
    _SetAvalibleUnits(new ArrayList(settings.unitTypesAllowed));
  }
}
