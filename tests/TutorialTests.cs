/*
 * Plays the tutorial on world 1 level 1. Time stays paused while TutorialArrow walks through seven
 * build spots in a fixed order, and the tests check the arrow's position and anchor at each step.
 * After the builds come a fixed series of turret-panel button clicks, then the Play button, which
 * removes the tutorial and restores time. Building elsewhere must not move the arrow. The tutorial
 * must not appear on other levels.
 */
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>
    /// The block positions the tutorial asks for, in order. Each is passed through GetBlock, so the
    /// taps land on block centres.
    /// </summary>
    static readonly Vector3[] BuildSpots =
    {
        new Vector3(6.3f, 0f, 7f), new Vector3(8.25f, 0f, 8.25f), new Vector3(8.25f, 0f, 7.25f),
        new Vector3(10.25f, 0f, 6.25f), new Vector3(10.25f, 0f, 7.25f), new Vector3(12.25f, 0f, 7.25f),
        new Vector3(12.25f, 0f, 6.25f)
    };

    static TutorialArrow Arrow()
    {
        // Single throws when there are zero or several arrows, so each call also checks that
        // exactly one exists.
        return Object.FindObjectsOfType<TutorialArrow>().Single();
    }

    static void Tap(Vector3 at)
    {
        // InvariantCulture keeps a dot as the decimal separator in any locale, e.g. "tap 6.3 7".
        Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.z));
    }

    [Fact]
    public void TutorialStepsThroughEachBuildToThePlayButton()
    {
        GameHost.Click("LevelButtons/1");
        GameHost.Click("StartLevelButton");
        // The tutorial starts with time paused.
        Assert.Equal(0f, Time.timeScale);
        foreach (Vector3 spot in BuildSpots)
        {
            Vector3 center = Constant.GetMap().GetBlock(spot).center;
            Assert.Equal(TutorialArrow.LocationType.WorldSpace, Arrow().locationType);
            // The world-space arrow sits 0.4 left in x and 0.4 up in z from the block centre,
            // compared to 3 decimal places.
            Assert.Equal(center.x - 0.4f, Arrow().transform.position.x, 3);
            Assert.Equal(center.z + 0.4f, Arrow().transform.position.z, 3);
            Tap(center);
            // After a tap the arrow switches to screen space to point at the build menu.
            Assert.Equal(TutorialArrow.LocationType.ScreenSpace, Arrow().locationType);
            GameHost.Click("Machine Gun");
        }
        Assert.Equal(7, Constant.GetBuildingComponent().allTurrets.Count);
        Assert.Contains("Click on that turret", Run("show"));
        // Tapping the first turret's spot opens its panel for the button sequence below.
        Tap(BuildSpots[0]);
        // These clicks must happen in this exact order; the screen-space arrow is checked before
        // each one.
        foreach (string button in new[] { "InfoButton", "CloseInfoPanel", "UpgradeButton", "UpgradeButton", "InfoButton", "CloseInfoPanel", "Close" })
        {
            Assert.Equal(TutorialArrow.LocationType.ScreenSpace, Arrow().locationType);
            GameHost.Click(button);
        }
        Assert.Contains("TutorialDescription: OK you are on your own now", Run("show"));
        GameHost.Click("PlayButton");
        Assert.DoesNotContain("TutorialDescription", Run("show"));
        // Play removes the description, every arrow and the time pause.
        Assert.Empty(Object.FindObjectsOfType<TutorialArrow>());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void BuildingOffTheStepsBlockDoesNotAdvance()
    {
        GameHost.Click("LevelButtons/1");
        GameHost.Click("StartLevelButton");
        Vector3 first = Arrow().transform.position;
        // (3, 3) is not a tutorial spot. A turret is still built there, but the arrow stays at its
        // first spot.
        Tap(new Vector3(3f, 0f, 3f));
        GameHost.Click("Machine Gun");
        Assert.Single(Constant.GetBuildingComponent().allTurrets);
        Assert.Equal(TutorialArrow.LocationType.WorldSpace, Arrow().locationType);
        Assert.Equal(first.x, Arrow().transform.position.x);
        Assert.Equal(first.z, Arrow().transform.position.z);
    }

    [Fact]
    public void NoTutorialOnOtherLevels()
    {
        Constant.level = 2;
        try
        {
            Run("scene RunLevel");
            Assert.DoesNotContain("TutorialDescription", Run("show"));
            Assert.Equal(1f, Time.timeScale);
        }
        finally
        {
            // Restores level 1 even if an assertion fails, so the changed level does not leak into
            // later tests.
            Constant.level = 1;
        }
    }
}
