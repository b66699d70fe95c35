/*
 * Checks what booting produces: the world data, the quality level and the main menu. It also
 * checks that a Utility object with a Purchaser persists across scene changes. A saved game is
 * resumed into RunLevel only when it is past wave one. The Loading scene fills its bar before
 * opening the requested scene. _SaveGameAndReboot writes a saved game for world 1 level 2 and then
 * boots again, so the resume tests see startup working on a real file.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartupTests : GameTest
{
    [Fact]
    public void BootLoadsWorldsAndShowsTheMainMenu()
    {
        Assert.Equal(2, Constant.GetWorlds().Count);
        // World 2 is "Desert" with levels numbered 1 to 3.
        Assert.Equal("Desert", Constant.GetWorld(2).GetTitle());
        Assert.Equal(new[] { 1, 2, 3 }, Constant.GetWorld(2).GetLevels().ConvertAll(l => l.number));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Contains("scene: MainMenu", Run("show"));
        GameObject utility = GameObject.Find("Utility");
        Assert.NotNull(utility.GetComponent<Purchaser>());
        Run("click StoreButton");
        Assert.Contains("scene: Store", Run("show"));
        // Find returns the same instance after the Store scene loads, so Utility is carried across
        // scene loads rather than rebuilt.
        Assert.Same(utility, GameObject.Find("Utility"));
    }

    [Fact]
    public void SavedGamePastWaveOneResumesInRunLevel()
    {
        Constant.AddMoney(120);
        _SaveGameAndReboot(3);
        Assert.Equal(120, Constant.money);
        // _SaveGameAndReboot sets Constant.level to 1 before booting, so this 2 can only come from
        // the saved game's level (world 1, level 2).
        Assert.Equal(2, Constant.level);
        string screen = Run("show");
        Assert.Contains("scene: RunLevel", screen);
        // The HUD shows the saved game's $77, not the 120 in Constant.money.
        Assert.Contains("MoneyText: $77", screen);
        Assert.Contains("LivesText: 4", screen);
    }

    [Fact]
    public void SavedGameAtWaveOneIsNotResumed()
    {
        _SaveGameAndReboot(1);
        Assert.Contains("scene: MainMenu", Run("show"));
    }

    [Fact]
    public void LoadingScreenFillsItsBarAndOpensTheSceneAskedFor()
    {
        Utility.LoadScene("TurretStore");
        float filled = 0;
        // Steps the engine at most 20 times, stopping once the target scene is active. The bar
        // keeps the largest fill seen, because Loading may already be gone by the final step.
        for (int i = 0; i < 20 && SceneManager.GetActiveScene().name != "TurretStore"; i++)
        {
            Engine.Step();
            Loading loading = Object.FindObjectOfType<Loading>();
            filled = loading != null ? Mathf.Max(filled, loading.loadingBar.fillAmount) : filled;
        }
        Assert.True(filled > 0);
        Assert.Equal("TurretStore", SceneManager.GetActiveScene().name);
    }

    void _SaveGameAndReboot(int wave)
    {
        Constant.GetProgress().SetSavedGame(new SavedGame()
        {
            lives = 4,
            waveNumber = wave,
            money = 77,
            level = Constant.GetLevel(1, 2),
            turrets = new List<TurretState>()
        });
        SaveLoad.Save();
        // Setting level back to 1 lets the resume test tell whether boot restored it.
        Constant.level = 1;
        GameHost.Setup(dataDir);
        GameHost.Boot();
    }
}
