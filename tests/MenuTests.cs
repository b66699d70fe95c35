/*
 * Seeds world stars through progress, reloads the main menu and checks what it shows. It covers
 * star counts on level buttons, level locks, which world opens and navigation between worlds, and
 * the next world's unlock rule. A last test checks that a saved quality setting survives a reboot.
 */
using Host;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static void _Stars(int world, params int[] stars)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            Constant.GetProgress().AddLevel(world, i + 1, stars[i]);
        }
        // Reloading MainMenu makes the buttons reflect the stars just added.
        Run("scene MainMenu");
    }

    [Fact]
    public void LevelButtonsShowStarsAndLockUntilThePreviousLevelHasAStar()
    {
        _Stars(1, 3, 0);
        string menu = Run("show");
        Assert.Contains("[LevelButtons/1] 1 | stars 3\n", menu);
        // Level 2 is open because level 1 has a star, but with 0 stars it shows none, and level 3
        // stays locked.
        Assert.Contains("[LevelButtons/2] 2\n", menu);
        Assert.Contains("[LevelButtons/3] Locked (off)", menu);
        Assert.Contains("StarsEarnedText: 3\n", menu);
    }

    [Fact]
    public void LevelButtonStartsThatLevelInChooseWeapons()
    {
        _Stars(1, 1);
        Assert.EndsWith("scene ChooseWeapons", Run("click LevelButtons/2"));
        Assert.Equal(1, Constant.world);
        Assert.Equal(2, Constant.level);
    }

    [Fact]
    public void MenuOpensTheLastUnlockedWorldAndNavigatesBetweenWorlds()
    {
        // 3 + 3 + 1 = 7 stars in world 1 open Desert, which the menu then shows first.
        _Stars(1, 3, 3, 1);
        Assert.Contains("WorldTitle: Desert", Run("show"));
        Run("click PrevWorld");
        string menu = Run("show");
        Assert.Contains("WorldTitle: Grasslands", menu);
        Assert.Contains("stars 1", menu);
        Assert.Null(GameObject.Find("NextWorldLocked"));
        Run("click NextWorld");
        Assert.Contains("WorldTitle: Desert", Run("show"));
        Run("click LevelButtons/1");
        Assert.Equal(2, Constant.world);
    }

    [Fact]
    public void NextWorldStaysLockedBelowEightyPercentOfStarsShowingTheStarsItNeeds()
    {
        _Stars(1, 3, 2, 1);
        string menu = Run("show");
        Assert.Contains("WorldTitle: Grasslands", menu);
        // Six stars fall short of the 7 that the locked world shows it needs.
        Assert.Contains("StarCount: 7", menu);
        Assert.DoesNotContain("[NextWorld]", menu);
    }

    [Fact]
    public void SavedQualityLevelIsAppliedAtTheNextStart()
    {
        Run("click SettingsButton");
        Run("set QualityLevel High");
        Run("click SaveButton");
        GameHost.Setup(dataDir);
        GameHost.Boot();
        // High is quality level 3.
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Run("click SettingsButton");
        Assert.Contains("QualityLevel: High", Run("show"));
    }
}
