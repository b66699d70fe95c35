/*
 * Lets the player pick a graphics quality level. Awake fills the dropdown with the engine's
 * quality names and selects the current level. __Save applies the chosen index and stores it in
 * PlayerPrefs under "QualityLevel".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Serializable, so Unity can store and show its public text and volume fields.
/// </summary>
[Serializable]
public class VolumeSetting {
    public string text;
    public float volume;
}

public class SettingsPanel : MonoBehaviour {
    public Dropdown vSyncCount;
    public Dropdown antiAliasing;
    public Dropdown blendWeights;
    public Dropdown masterTextureLimit;

    public Dropdown setQualityLevel;

    public Dictionary<int, BlendWeights> blendWeightOptions;
    public Dictionary<int, int> antiAliasingOptions;

    /// <summary>
    /// blendWeightOptions maps 0, 1 and 2 to one, two and four bones, and antiAliasingOptions maps
    /// the keys 0, 2, 4 and 8 to the values 0 to 3.
    /// </summary>
    public SettingsPanel() {
        blendWeightOptions = new Dictionary<int, BlendWeights>();

        blendWeightOptions.Add(0, BlendWeights.OneBone);
        blendWeightOptions.Add(1, BlendWeights.TwoBones);
        blendWeightOptions.Add(2, BlendWeights.FourBones);

        antiAliasingOptions = new Dictionary<int, int>();

        antiAliasingOptions.Add(0, 0);
        antiAliasingOptions.Add(2, 1);
        antiAliasingOptions.Add(4, 2);
        antiAliasingOptions.Add(8, 3);
    }

    public void OnOpen() {
        Debug.Log(QualitySettings.GetQualityLevel());
        Debug.Log(PlayerPrefs.GetInt ("QualityLevel"));
        setQualityLevel.value = QualitySettings.GetQualityLevel();
    }

    public void Awake() {
        // Options are added in QualitySettings.names order, so a dropdown position matches a
        // quality level index.
        foreach (string name in QualitySettings.names) {
            setQualityLevel.options.Add(new Dropdown.OptionData(name));
        }

        OnOpen();
    }

    private void _SetValues() {
        
    }

    public void __Save() {
        // Passing true also applies the level's expensive changes, such as anti-aliasing,
        // immediately.
        QualitySettings.SetQualityLevel(setQualityLevel.value, true);
        PlayerPrefs.SetInt ("QualityLevel", setQualityLevel.value);
    }
}
