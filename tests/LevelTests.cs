/*
 * Plays level 1-1 through the host's text commands and checks the running level. It covers the
 * wave countdown, spawning and units walking the path, and turret build, upgrade and sale prices.
 * It also covers refusals for lack of money or a cut path, consumables, the info panel, pause,
 * culture-independent level XML, and resuming an in-game save after a reboot. Its static helpers
 * are shared with PathTests. Do fails the test on any reply starting with "error", and WaitUntil
 * is how game time is advanced in small frames while a condition is polled.
 */
using System;
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    // Level 1-1; its tutorial pauses the game at the first frame until PlayButton.
    internal static void EnterLevel()
    {
        Constant.world = 1;
        Constant.level = 1;
        Do("scene RunLevel");
    }

    internal static string Do(string command)
    {
        string output = Run(command);
        // The reply is passed as the failure message, so the host's error text shows in the test
        // output.
        Assert.False(output.StartsWith("error"), output);
        return output;
    }

    internal static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    internal static TurretComponent Build(float x, float z)
    {
        Do("tap " + x + " " + z);
        Do("click Machine Gun");
        // The tap opens the build menu on that tile and the Machine Gun entry builds there; the
        // new turret is taken as the last one in the building component's list.
        return Constant.GetBuildingComponent().allTurrets.Last();
    }

    internal static UnitComponent[] Units()
    {
        // Only units reporting IsAlive count, so a found but dead unit is not taken as an enemy on
        // the field.
        return UnityEngine.Object.FindObjectsOfType<UnitComponent>().Where(u => u.IsAlive()).ToArray();
    }

    // Lets game time pass in 0.05 s frames until done, for at most the given seconds.
    internal static bool WaitUntil(Func<bool> done, float seconds)
    {
        float step = Engine.frameStep;
        Engine.frameStep = 0.05f;
        try
        {
            // Each 0.1 s step runs as two 0.05 s frames, and done is checked before every step.
            // For 1.2 s that allows up to 12 steps, and the final done() call reports the state
            // after the last one.
            for (float t = 0f; t < seconds && !done(); t += 0.1f)
            {
                Engine.Wait(0.1f);
            }
            return done();
        }
        finally
        {
            // The frame step is restored even when done throws, so later tests keep the engine's
            // own step.
            Engine.frameStep = step;
        }
    }

    [Fact]
    public void WavesCountDownSpawnAndWalkThePathAndAUnitAtTheEndCostsALife()
    {
        Do("click LevelButtons/1");
        Do("click StartLevelButton");
        Map map = Constant.GetMap();
        // Wave 1's unit count is the sum of its sub-waves' counts; each of those units costs a
        // life at the end, which gives the later 10 - firstWave lives.
        int firstWave = map.GetLoadedMapFile().waves[0].subWaveList.Cast<SubWave>().Sum(s => s.count);
        Do("click PlayButton");
        Assert.Contains("AlertText: Wave In: 3", Run("show"));
        Assert.True(WaitUntil(() => Run("show").Contains("AlertText: Wave In: 2"), 1.2f));
        Assert.True(WaitUntil(() => Run("show").Contains("AlertText: Wave In: 1"), 1.2f));
        Assert.Equal("Wave 0/30", Text("WaveText"));
        Assert.Empty(Units());

        Assert.True(WaitUntil(() => Units().Length > 0, 1.5f));
        Assert.Equal("Wave 1/30", Text("WaveText"));
        UnitComponent unit = Units()[0];
        Tile end = map.GetClosestTileAtVector(map.gatewayEndingPoints[0].transform.position);
        Assert.Same(end, unit.GetMovementComponent().GetCurrentPath().Last());
        float x = unit.transform.position.x;
        // A condition that never holds just lets a full second of game time pass.
        WaitUntil(() => false, 1f);
        Assert.True(unit.transform.position.x > x + 2f);

        // Nothing shoots, so every unit of wave 1 reaches the end before wave 2 starts.
        Assert.True(WaitUntil(() => Text("WaveText") == "Wave 2/30", 15f));
        Assert.Equal(Convert.ToString(10 - firstWave), Text("LivesText"));
    }

    [Fact]
    public void BuildUpgradeAndSellPayThePriceAndRefundSeventyPercent()
    {
        EnterLevel();
        TurretComponent turret = Build(6.3f, 7f);
        Turret kind = Constant.TURRET_PROPERTIES[turret.turretCode];
        // The level starts with 100 money, and building takes the turret's cost.
        Assert.Equal("$" + (100 - kind.cost), Text("MoneyText"));
        Assert.All(turret.getTilesOccupied(), t => Assert.Same(turret.gameObject, t.GetOccupance()));
        // At level 1 the sell price is 70% of the cost, rounded by Constant.RoundFloat.
        Assert.Contains("[SellButton] $" + Constant.RoundFloat(kind.cost * 0.7f), Run("show"));

        Do("tap 6.3 7");
        Do("click UpgradeButton");
        Assert.Equal(2, turret.GetLevel());
        // Upgrading to level 2 charges upgrades[2].cost on top of the base cost.
        float spent = kind.cost + kind.upgrades[2].cost;
        Assert.Equal("$" + (100 - spent), Text("MoneyText"));

        // The refund is TURRET_REFUND_PERCENT of level times the base cost.
        float refund = Constant.RoundFloat(2 * kind.cost * Constant.TURRET_REFUND_PERCENT / 100f);
        Assert.Contains("[SellButton] $" + refund, Run("show"));
        Do("click SellButton");
        Assert.Equal("$" + (100 - spent + refund), Text("MoneyText"));
        Assert.Empty(Constant.GetBuildingComponent().allTurrets);
        Assert.All(turret.getTilesOccupied(), t => Assert.False(t.IsOccupied()));
        // Selling destroys the turret object, and Unity's == null only turns true once destruction
        // has run, which takes some frames.
        WaitUntil(() => turret == null, 1f);
        Assert.True(turret == null);
    }

    [Fact]
    public void BuildAndUpgradeRefusedWhenShortOfMoney()
    {
        EnterLevel();
        TurretComponent turret = Build(6.3f, 7f);
        // After one Machine Gun, spending 89 more leaves the $3 asserted below, so a further 4 is
        // refused and neither a second turret nor the upgrade can be paid.
        Assert.True(Constant.GetGameManager().Purchase(89f));
        Assert.False(Constant.GetGameManager().Purchase(4f));

        Do("tap 10.25 7.25");
        Do("click Machine Gun");
        Assert.Equal("Insufficient Funds!", Text("AlertText"));
        Assert.Single(Constant.GetBuildingComponent().allTurrets);

        Do("tap 6.3 7");
        Do("click UpgradeButton");
        Assert.Equal(1, turret.GetLevel());
        // Neither refusal took money: the balance is still the 3 left after the purchase.
        Assert.Equal("$3", Text("MoneyText"));
    }

    [Fact]
    public void BuildRefusedWhenItWouldCutEveryPathAndTheMoneyStays()
    {
        EnterLevel();
        // Two turrets beside the end gateway; a third between them would wall it off.
        Build(18.25f, 6.25f);
        Build(18.25f, 8.25f);
        // Each Machine Gun costs 8 here: 100 - 2 × 8 = 84.
        Assert.Equal("$84", Text("MoneyText"));
        Do("tap 17.75 7.25");
        Do("click Machine Gun");
        Assert.Equal("Invalid Turret Placement", Text("AlertText"));
        Assert.Equal(2, Constant.GetBuildingComponent().allTurrets.Count);
        Assert.Equal("$84", Text("MoneyText"));
        // The refused block's tiles stay unoccupied, so the failed build leaves nothing on the
        // map.
        Assert.DoesNotContain(Constant.GetMap().GetBlock(new Vector3(17.75f, 0.5f, 7.25f)).tiles, t => t.IsOccupied());
    }

    [Fact]
    public void ConsumablesClearTheEnemiesPayingEachKillThenGiveLivesAndMoneyWhileAnyAreLeft()
    {
        EnterLevel();
        Do("click PlayButton");
        Assert.True(WaitUntil(() => Units().Length == 2, 5f));
        // The prizes are summed before the clear consumable kills these two units.
        float prizes = Units().Sum(u => u.GetPrizeMoneyAmount());

        Do("click ConsumableList/1");
        Assert.Empty(Units());
        // Money rises by exactly the summed prizes, and 2 clear consumables are left.
        Assert.Equal("$" + (100 + prizes), Text("MoneyText"));
        Assert.Contains("[ConsumableList/1] 2", Run("show"));
        Assert.Equal(2, Constant.GetProgress().GetConsumables()[Constant.CONSUME_CLEAR]);

        Do("click ConsumableList/2");
        // The life consumable adds 3 lives to the starting 10.
        Assert.Equal("13", Text("LivesText"));

        for (int i = 0; i < 4; i++)
        {
            Do("click ConsumableList/3");
        }
        // Three were owned: the fourth press gives nothing.
        Assert.Equal("$" + (100 + prizes + 75), Text("MoneyText"));
        Assert.Contains("[ConsumableList/3] 0", Run("show"));
        // A consumable whose count reaches zero has its key removed rather than kept at 0.
        Assert.False(Constant.GetProgress().GetConsumables().ContainsKey(Constant.CONSUME_MONEY));
    }

    [Fact]
    public void InfoPanelShowsAWavesUnitWithItsBuffedHealthAndATurret()
    {
        EnterLevel();
        Do("click PlayButton");
        SubWave next = (SubWave)Constant.GetMap().GetLoadedMapFile().waves[1].subWaveList[0];
        Unit unit = Constant.UNIT_PROPERTIES[next.unit];
        Do("click NextWaveInfo/WaveInfoContent/WaveInfoItem");
        string shown = Run("show");
        Assert.Contains("DetialValue: " + unit.name, shown);
        // The panel shows the unit's base health scaled by its sub-wave's buff, then rounded.
        Assert.Contains("DetialValue: " + Constant.RoundFloat(unit.health * next.buff), shown);

        Do("click CloseInfoPanel");
        Assert.DoesNotContain("DetialValue", Run("show"));

        Build(10.25f, 7.25f);
        Do("click InfoButton");
        Assert.Contains("DetailLabel: Machine Gun Level 1", Run("show"));
    }

    [Fact]
    public void WavesRunInASceneWithoutAnInfoPanel()
    {
        EnterLevel();
        // The wait lets the destroyed panel go before the waves start, so wave handling runs with
        // no InfoPanel present.
        UnityEngine.Object.Destroy(GameObject.Find("InfoPanel"));
        Do("wait 0.1");
        Do("click PlayButton");
        Assert.True(WaitUntil(() => Text("WaveText") == "Wave 1/30", 5f));
        Assert.Contains("[NextWaveInfo/WaveInfoContent/WaveInfoItem]", Run("show"));
    }

    [Fact]
    public void LevelXmlNumbersReadTheSameInACommaDecimalLocale()
    {
        EnterLevel();
        LevelLoader loader = GameObject.Find("GameManager").GetComponent<LevelLoader>();
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German formatting uses a comma decimal separator, so the loader must read "0.75" and
        // "120.5" regardless of the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            loader.Load("<Level><Light>0.75</Light><Money>120.5</Money></Level>");
            Assert.Equal(0.75f, loader.GetLevelLightIntensity());
            Assert.Equal(120.5f, loader.GetLevelStartingMoney());
        }
        finally
        {
            // Restoring the culture keeps it from leaking into later tests.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TileGivesItsComponentAsABaseType()
    {
        EnterLevel();
        Tile tile = Constant.GetMap().GetClosestTileAtVector(new Vector3(6.3f, 0f, 7f));
        // The non-generic GetComponent must return the same object as the MonoBehaviour lookup.
        Assert.Same(tile.GetComponent(), tile.GetComponent<MonoBehaviour>());
    }

    [Fact]
    public void PauseStopsTimeWhileBuildingStillWorks()
    {
        EnterLevel();
        Do("click PlayButton");
        Assert.True(WaitUntil(() => Units().Length == 1, 4f));
        Do("click PauseButton");
        UnitComponent unit = Units()[0];
        Vector3 at = unit.transform.position;
        // While paused, two seconds pass without the unit moving or a second unit spawning.
        Engine.Wait(2f);
        Assert.Equal(at, unit.transform.position);
        Assert.Single(Units());

        TurretComponent turret = Build(10.25f, 7.25f);
        Assert.Equal("$92", Text("MoneyText"));
        Engine.Wait(0.5f);
        // The turret still settles at height 0.5 during the pause.
        Assert.Equal(0.5f, turret.transform.position.y);

        Do("click PlayButton");
        Assert.Equal(1f, Time.timeScale);
        WaitUntil(() => false, 0.5f);
        // Play sets timeScale back to 1, and half a second later the unit has moved.
        Assert.NotEqual(at, unit.transform.position);
    }

    [Fact]
    public void InGameSaveAtEachWaveStartIsResumedAfterAReboot()
    {
        EnterLevel();
        TurretComponent turret = Build(6.3f, 7f);
        Do("tap 6.3 7");
        Do("click UpgradeButton");
        Do("click PlayButton");
        Assert.True(WaitUntil(() => Units().Length == 2, 5f));
        SavedGame saved = Constant.GetProgress().GetSavedGame();
        // The game is saved when wave 1 starts, with 88 money: 100 less the build and upgrade
        // costs.
        Assert.Equal(1, saved.waveNumber);
        Assert.Equal(88f, saved.money);

        // Wave 1 cleared with the bomb: wave 2 starts and is saved with the kills' money and 3 lives more.
        Do("click ConsumableList/2");
        Do("click ConsumableList/1");
        Assert.True(WaitUntil(() => Text("WaveText") == "Wave 2/30", 3f));
        Assert.Equal(2, Constant.GetProgress().GetSavedGame().waveNumber);
        string money = Text("MoneyText");
        Vector3 at = turret.transform.position;

        // Level 2 is set before rebooting, yet the boot resumes the saved level 1, as the level
        // check below shows.
        Constant.level = 2;
        GameHost.Setup(dataDir);
        GameHost.Boot();
        Assert.Contains("scene: RunLevel", Run("show"));
        Assert.Equal(1, Constant.level);
        TurretComponent loaded = Constant.GetBuildingComponent().allTurrets.Single();
        Assert.Equal(2, loaded.GetLevel());
        Assert.Equal(new Vector2(at.x, at.z), new Vector2(loaded.transform.position.x, loaded.transform.position.z));
        Assert.All(loaded.getTilesOccupied(), t => Assert.Same(loaded.gameObject, t.GetOccupance()));
        // The resumed turret's tiles are occupied again, and the drawn path avoids them.
        Assert.Empty(PathTests.DrawnPath().Intersect(loaded.getTilesOccupied()));
        Assert.Equal(money, Text("MoneyText"));
        // 13 lives: the 10 at start plus the 3 from the life consumable.
        Assert.Equal("13", Text("LivesText"));

        // Resumed at the saved wave, spawned at once without the countdown.
        Do("click PlayButton");
        // There is no countdown: Play at once shows the saved wave 2.
        Assert.Equal("Wave 2/30", Text("WaveText"));
    }

    [Fact]
    public void SavedGameOfAnotherLevelIsNotResumed()
    {
        EnterLevel();
        Build(6.3f, 7f);
        Do("click PlayButton");
        Assert.True(WaitUntil(() => Constant.GetProgress().GetSavedGame() != null, 4f));

        // Level 2 does not take level 1's saved game, so it has no turrets, the map's starting
        // money and wave 0.
        Constant.level = 2;
        Do("scene RunLevel");
        Assert.Empty(Constant.GetBuildingComponent().allTurrets);
        Assert.Equal("$" + Constant.GetMap().GetLoadedMapFile().startingMoney, Text("MoneyText"));
        Assert.Equal("Wave 0/30", Text("WaveText"));
    }
}
