/*
 * Tests the WaveTool scene. OpenTool clicks every unit toggle whose label is not a soldier,
 * monster or goblin, fills the numeric fields and generates waves. The resulting list, the
 * map-file save and load, a failed save without starting money and the regeneration of every level
 * are then checked. Saving writes level files under Application.dataPath, so the tests that save
 * first call UseAssetsCopy. They restore dataPath in finally, so the shipped level files stay
 * untouched.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WaveToolTests : GameTest
{
    /// <summary>
    /// The only unit types left switched on by OpenTool.
    /// </summary>
    static readonly int[] Allowed = { Constant.UNIT_SOLDIER, Constant.UNIT_MONSTER, Constant.UNIT_GOBLIN };

    // Level files are written under Application.dataPath: point it at a copy of Assets.
    string UseAssetsCopy()
    {
        // The original path is returned so that the caller can restore it in finally.
        string original = Application.dataPath;
        string copy = Path.Combine(dataDir, "Assets");
        // Copies every file, including those in subfolders. CreateDirectory makes any missing
        // folders. File.Copy without overwrite throws if a target already exists.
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
        // A 1-based position matching how child paths are written in click commands, e.g.
        // "UniitToggles/3/Toggle".
        int place = 1;
        foreach (Transform unitToggle in GameObject.Find("UniitToggles").transform)
        {
            string unit = unitToggle.Find("Toggle/Label").GetComponent<Text>().text;
            // A label matching none of the allowed unit names is clicked. The save and load test
            // later expects only the allowed names to read " on".
            if (!Allowed.Any(code => Constant.UNIT_PROPERTIES[code].name == unit))
            {
                // Run echoes "clicked <path>", so this also proves that the path resolved to an
                // object.
                Assert.Equal("clicked UniitToggles/" + place + "/Toggle", Run("click UniitToggles/" + place + "/Toggle"));
            }
            place++;
        }
        // The 5 waves, at most 2 unit types and 250 starting money here are the values the tests
        // later assert.
        GameHost.Set("WavesToGenerate", "5");
        GameHost.Set("MaxUnitTypesPerWave", "2");
        GameHost.Set("WaveStartAllowedDifficulty", "40");
        GameHost.Set("StartingMoney", "250");
        GameHost.Click("GenerateButton");
        return Object.FindObjectOfType<WaveTool>();
    }

    static List<Transform> WaveItems()
    {
        // One child of WaveList/Content per generated wave.
        return GameObject.Find("WaveList").transform.Find("Content").Cast<Transform>().ToList();
    }

    static string Describe(IEnumerable<Wave> waves)
    {
        // Waves are joined with ';' and subwaves with ',', each written as unit + "x" + count. Two
        // lists describe the same waves exactly when their strings match.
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
            // Wave labels are 1-based: the first item reads "1".
            Assert.Equal((i + 1).ToString(), items[i].Find("WaveNumber").GetComponent<Text>().text);
            var units = items[i].Find("Content").Cast<Transform>().ToList();
            Assert.InRange(units.Count, 1, 2);
            // Every unit entry must use the sprite of one of the three allowed unit types.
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
            Run("set WorldNumber 2");
            Run("set LevelNumber 2");
            // The click must succeed before the scene is reloaded.
            Assert.Equal("clicked SaveButton", Run("click SaveButton"));

            // Reloading the scene resets the tool, so everything checked below must come from the
            // file read by LoadButton.
            Run("scene WaveTool");
            Run("set WorldNumber 2");
            Run("set LevelNumber 2");
            Run("click LoadButton");
            // The reloaded scene has a new WaveTool instance, so it is looked up again.
            tool = Object.FindObjectOfType<WaveTool>();
            Assert.Equal(waves, Describe(tool.GetGeneratedWaves()));
            Assert.Equal(5, WaveItems().Count);
            Assert.Equal(250f, tool.GetStartingMoney());
            // The starting money is stored in the map file itself, not only in the tool.
            Assert.Equal(250f, MapFile.GetMapFile(2, 2).startingMoney);
            // One Show line per toggle. The text after "] " is the label and its state. Both sides
            // are sorted, so toggle order does not matter.
            string[] toggles = GameHost.Show().Split('\n').Where(line => line.Contains("UniitToggles/")).ToArray();
            Assert.Equal(Constant.UNIT_PROPERTIES.Count, toggles.Length);
            Assert.Equal(Allowed.Select(code => Constant.UNIT_PROPERTIES[code].name + " on").OrderBy(t => t),
                toggles.Where(line => line.EndsWith(" on")).Select(line => line.Substring(line.IndexOf("] ") + 2)).OrderBy(t => t));
        }
        finally
        {
            Application.dataPath = assets;
        }
    }

    [Fact]
    public void SaveWithoutStartingMoneyWritesNothing()
    {
        string assets = UseAssetsCopy();
        try
        {
            // Points at world 1 level 1 inside the copy, because dataPath has just been switched.
            string level = Path.Combine(Application.dataPath, "Resources", "Levels", "1", "1.bytes");
            byte[] before = File.ReadAllBytes(level);
            Run("scene WaveTool");
            Run("set WorldNumber 1");
            Run("set LevelNumber 1");
            Run("click GenerateButton");
            // StartingMoney was never set, so the save fails with a FormatException and the
            // level's bytes must stay identical.
            Assert.StartsWith("error: FormatException", Run("click SaveButton"));
            Assert.Equal(before, File.ReadAllBytes(level));
        }
        finally
        {
            Application.dataPath = assets;
        }
    }

    [Fact]
    public void RegeneratingAllWavesFollowsTheUnlockTable()
    {
        int[] world1 = { Constant.UNIT_SOLDIER, Constant.UNIT_GOBLIN };
        int[] world1Level2 = world1.Append(Constant.UNIT_RINO).ToArray();
        int[] world2 = world1Level2.Append(Constant.UNIT_DEVIL).ToArray();
        // Index i maps to world i / 3 + 1 and level i % 3 + 1, e.g. i = 4 is world 2 level 2.
        // World 1 levels 2 and 3 add the rino; world 2 adds the devil.
        int[][] expected = { world1, world1Level2, world1Level2, world2, world2, world2 };
        string assets = UseAssetsCopy();
        // Taken from the original assets folder, so the check at the end confirms that
        // regeneration only touched the copy.
        string shipped = Path.Combine(assets, "Resources", "Levels", "1", "1.bytes");
        byte[] shippedBytes = File.ReadAllBytes(shipped);
        MapFile before = MapFile.GetMapFile(1, 1);
        try
        {
            Run("scene WaveTool");
            Run("click RegenerateButton");
            float difficulty = 0f;
            for (int i = 0; i < expected.Length; i++)
            {
                MapFile file = MapFile.GetMapFile(i / 3 + 1, i % 3 + 1);
                WaveGenerationSettings settings = file.GetWaveGenerationSettings();
                Assert.Equal(expected[i], settings.unitTypesAllowed);
                // Starting difficulty must rise strictly from level to level in this order.
                Assert.True(settings.waveStartAllowedDifficulty > difficulty);
                difficulty = settings.waveStartAllowedDifficulty;
                // Each regenerated level holds 30 waves, and each subwave uses a unit allowed for
                // that level.
                Assert.Equal(30, file.waves.Count);
                Assert.All(file.waves, w => Assert.All(w.subWaveList.Cast<SubWave>(), s => Assert.Contains(s.unit, expected[i])));
            }
            MapFile after = MapFile.GetMapFile(1, 1);
            // Regeneration keeps the level's tiles and starting money.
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
