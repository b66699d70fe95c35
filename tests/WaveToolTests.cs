using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WaveToolTests : GameTest
{
    static readonly int[] Allowed = { Constant.UNIT_SOLDIER, Constant.UNIT_MONSTER, Constant.UNIT_GOBLIN };

    // Level files are written under Application.dataPath: point it at a copy of Assets.
    string UseAssetsCopy()
    {
        string original = Application.dataPath;
        string copy = Path.Combine(dataDir, "Assets");
        foreach (string file in Directory.GetFiles(original, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(copy, Path.GetRelativePath(original, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        Application.dataPath = copy;
        return original;
    }

    static WaveTool OpenTool()
    {
        Run("scene WaveTool");
        foreach (Toggle toggle in Object.FindObjectsOfType<Toggle>())
        {
            string unit = toggle.transform.Find("Label").GetComponent<Text>().text;
            toggle.isOn = Allowed.Any(code => Constant.UNIT_PROPERTIES[code].name == unit);
        }
        GameHost.Set("WavesToGenerate", "5");
        GameHost.Set("MaxUnitTypesPerWave", "2");
        GameHost.Set("WaveStartAllowedDifficulty", "40");
        GameHost.Set("StartingMoney", "250");
        GameHost.Click("GenerateButton");
        return Object.FindObjectOfType<WaveTool>();
    }

    static List<Transform> WaveItems()
    {
        return GameObject.Find("WaveList").transform.Find("Content").Cast<Transform>().ToList();
    }

    static string Describe(IEnumerable<Wave> waves)
    {
        return string.Join(";", waves.Select(w => string.Join(",", w.subWaveList.Cast<SubWave>().Select(s => s.unit + "x" + s.count))));
    }

    [Fact]
    public void GenerateFillsTheWaveListFromTheFields()
    {
        OpenTool();
        var allowedSprites = Allowed.Select(code => Constant.GetSprite(Constant.UNIT_PROPERTIES[code].spritePath)).ToList();
        List<Transform> items = WaveItems();
        Assert.Equal(5, items.Count);
        for (int i = 0; i < items.Count; i++)
        {
            Assert.Equal((i + 1).ToString(), items[i].Find("WaveNumber").GetComponent<Text>().text);
            var units = items[i].Find("Content").Cast<Transform>().ToList();
            Assert.InRange(units.Count, 1, 2);
            Assert.All(units, u => Assert.Contains(u.Find("WaveInfoItemSprite").GetComponent<Image>().sprite, allowedSprites));
        }
    }

    [Fact]
    public void SaveIntoAMapFileAndLoadItBack()
    {
        string assets = UseAssetsCopy();
        try
        {
            WaveTool tool = OpenTool();
            string waves = Describe(tool.GetGeneratedWaves());
            MapFile file = MapFile.GetMapFile(2, 2);
            tool.__Save(file);
            file.Save(2, 2, true);

            Run("scene WaveTool");
            tool = Object.FindObjectOfType<WaveTool>();
            tool.Load(MapFile.GetMapFile(2, 2));
            Run("wait 0.1");
            Assert.Equal(waves, Describe(tool.GetGeneratedWaves()));
            Assert.Equal(5, WaveItems().Count);
            Assert.Equal(250f, tool.GetStartingMoney());
            Assert.Equal(250f, MapFile.GetMapFile(2, 2).startingMoney);
            Assert.Equal(3, Object.FindObjectsOfType<Toggle>().Count(t => t.isOn));
        }
        finally
        {
            Application.dataPath = assets;
        }
    }

    [Fact]
    public void RegeneratingAllWavesFollowsTheUnlockTable()
    {
        int[] world1 = { Constant.BALL_NORMAl_UNIT, Constant.MARSHAL_CODE };
        int[] world1Level2 = world1.Append(Constant.STUNNER_CODE).ToArray();
        int[] world2 = world1Level2.Append(Constant.GEN_UNIT_MED).ToArray();
        int[][] expected = { world1, world1Level2, world1Level2, world2, world2, world2 };
        string assets = UseAssetsCopy();
        string shipped = Path.Combine(assets, "Resources", "Levels", "1", "1.bytes");
        byte[] shippedBytes = File.ReadAllBytes(shipped);
        MapFile before = MapFile.GetMapFile(1, 1);
        try
        {
            new ReGenerateAllWaves().Generate();
            float difficulty = 0f;
            for (int i = 0; i < expected.Length; i++)
            {
                MapFile file = MapFile.GetMapFile(i / 3 + 1, i % 3 + 1);
                WaveGenerationSettings settings = file.GetWaveGenerationSettings();
                Assert.Equal(expected[i], settings.unitTypesAllowed);
                Assert.True(settings.waveStartAllowedDifficulty > difficulty);
                difficulty = settings.waveStartAllowedDifficulty;
                Assert.Equal(30, file.waves.Count);
                Assert.All(file.waves, w => Assert.All(w.subWaveList.Cast<SubWave>(), s => Assert.Contains(s.unit, expected[i])));
            }
            MapFile after = MapFile.GetMapFile(1, 1);
            Assert.Equal(before.tiles.Count, after.tiles.Count);
            Assert.Equal(before.startingMoney, after.startingMoney);
            Assert.Equal(shippedBytes, File.ReadAllBytes(shipped));
        }
        finally
        {
            Application.dataPath = assets;
        }
    }
}
