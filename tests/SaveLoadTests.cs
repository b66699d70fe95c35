/*
 * Checks that player progress survives SaveLoad: money, best stars per level, purchased turret
 * levels, unlocked slots and the cached turret selection set through Constant all come back from
 * SaveLoad.Load(). With no save file, Load returns null while Constant still gives fresh progress.
 * A save that lacks world 2 gains unplayed entries for it when GameHost boots again.
 */
using System.Collections.Generic;
using Host;
using Xunit;

public class SaveLoadTests : GameTest
{
    [Fact]
    public void ProgressSurvivesASaveAndLoad()
    {
        PlayersProgress progress = Constant.GetProgress();
        Constant.AddMoney(250);
        progress.AddLevel(1, 1, 3);
        // A second, lower score for the same level. The assertion below expects 3, so the higher
        // earlier score is kept.
        progress.AddLevel(1, 1, 1);
        progress.AddLevel(1, 2, 2);
        Constant.UnlockTurret(Constant.TURRET_CROSSBOW, 3);
        Constant.UnlockSlot();
        Constant.SaveSelectedTurrets(new Dictionary<int, int>() { { 1, 1 }, { 2, 0 } });
        // No SaveLoad.Save call comes before this Load, so the test relies on the calls above
        // having written the save file.
        PlayersProgress loaded = SaveLoad.Load();
        Assert.Equal(250, loaded.GetMoney());
        Assert.Equal(3, loaded.levelStars[1][1]);
        Assert.Equal(2, loaded.levelStars[1][2]);
        // -1 marks a level that has never been played; world 2 level 1 was never added.
        Assert.Equal(-1, loaded.levelStars[2][1]);
        Assert.Equal(progress.GetTurretLevelsPurchased(), loaded.GetTurretLevelsPurchased());
        Assert.Equal(progress.GetUnlockedSlots(), loaded.GetUnlockedSlots());
        Assert.Equal(new Dictionary<int, int>() { { 1, 1 }, { 2, 0 } }, loaded.GetCachedSelectedTurrets());
    }

    [Fact]
    public void NoSaveFileGivesNewProgress()
    {
        // Load gives null when nothing is saved. GetProgress must still return usable progress:
        // zero money, no saved game and -1 stars for every level.
        Assert.Null(SaveLoad.Load());
        PlayersProgress progress = Constant.GetProgress();
        Assert.Equal(0, progress.GetMoney());
        Assert.Null(progress.GetSavedGame());
        Assert.All(progress.levelStars.Values, world => Assert.All(world.Values, stars => Assert.Equal(-1, stars)));
    }

    // A save written before world 2 existed gets its levels as unplayed at boot, keeping its own stars.
    [Fact]
    public void OlderSaveGetsEntriesForNewLevelsAtBoot()
    {
        Constant.GetProgress().AddLevel(1, 1, 2);
        // Dropping world 2 makes the written file look like a save from before that world existed.
        Constant.GetProgress().levelStars.Remove(2);
        SaveLoad.Save();
        // Setup then Boot reruns startup against the same data directory, so the save is read from
        // disk again.
        GameHost.Setup(dataDir);
        GameHost.Boot();
        Assert.Equal(2, Constant.GetProgress().levelStars[1][1]);
        Assert.Equal(-1, Constant.GetProgress().levelStars[2][3]);
    }
}
