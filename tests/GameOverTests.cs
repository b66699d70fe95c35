/*
 * Plays world 1 levels to the GameOver scene and checks what each result pays and saves. A win
 * pays coins for the stars gained over the best earlier result, times the level's coins-per-star
 * rate. The best star count is checked in both progress and the save file, along with where
 * NextLvlBtn leads. Finish drives the GameManager directly, losing lives and then winning unless
 * all 10 are gone. Play jumps straight into RunLevel without the menus.
 */
using Host;
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
    static float CoinsPerStar(int level)
    {
        return Constant.GetCoinsPerStar(Constant.GetLevel(1, level));
    }

    // Ends the running level through its GameManager with that many lives lost (10 lose it).
    static void Finish(int livesLost)
    {
        GameManager manager = Constant.GetGameManager();
        for (int i = 0; i < livesLost; i++)
        {
            manager.RemoveLife();
        }
        // Ten lost lives already end the level as a loss, so Win is only called when fewer are
        // lost.
        if (livesLost < 10)
        {
            manager.Win();
        }
        // The short wait lets the GameOver scene load before it is checked.
        Run("wait 0.1");
        Assert.Contains("scene: GameOver", Run("show"));
    }

    static void Play(int level)
    {
        Constant.world = 1;
        Constant.level = level;
        Run("scene RunLevel");
    }

    [Fact]
    public void WinPaysForThreeStarsSavesThemAndOpensTheNextLevel()
    {
        GameHost.Click("LevelButtons/1");
        GameHost.Click("StartLevelButton");
        GameHost.Click("PlayButton");
        Run("wait 3");
        Finish(0);
        Assert.Equal(3 * CoinsPerStar(1), Constant.money);
        Assert.Equal(3, SaveLoad.Load().levelStars[1][1]);
        Assert.True(GameObject.Find("Canvas").transform.Find("WinContainer").gameObject.activeSelf);

        Assert.EndsWith("scene RunLevel", Run("click NextLvlBtn"));
        Assert.Equal(2, Constant.level);
        Assert.Contains("WaveText: Wave 0/30", Run("show"));
    }

    [Fact]
    public void WinPaysOnlyForStarsBeyondTheBestResult()
    {
        Play(1);
        Finish(3);
        // Three lost lives earn two stars, paid from zero coins: 2 × the rate.
        Assert.Equal(2 * CoinsPerStar(1), Constant.money);
        Assert.Equal(2, Constant.GetProgress().levelStars[1][1]);
        GameHost.Click("RetryButton");
        Finish(0);
        // The retry earns three stars but pays only for the one star beyond the best two, giving 3
        // × the rate in all; the third win, also three stars, pays nothing.
        Assert.Equal(3 * CoinsPerStar(1), Constant.money);
        GameHost.Click("RetryButton");
        Finish(0);
        Assert.Equal(3 * CoinsPerStar(1), Constant.money);
        Assert.Equal(3, SaveLoad.Load().levelStars[1][1]);
    }

    [Fact]
    public void ReplayWithFewerStarsTakesNoCoins()
    {
        Play(1);
        Finish(0);
        GameHost.Click("RetryButton");
        Finish(5);
        Assert.Equal(3 * CoinsPerStar(1), Constant.money);
        Assert.Equal(3, Constant.GetProgress().levelStars[1][1]);
    }

    [Fact]
    public void NextLevelFromAWorldsLastLevelEntersTheNextWorldOnceItIsUnlocked()
    {
        try
        {
            Constant.GetProgress().AddLevel(1, 1, 1);
            Constant.GetProgress().AddLevel(1, 2, 1);
            Play(3);
            Finish(0);
            // With only one star on each earlier level of world 1, world 2 stays locked, so the
            // last level's win offers no next level.
            Assert.Null(GameObject.Find("NextLvlBtn"));

            Constant.GetProgress().AddLevel(1, 1, 3);
            Constant.GetProgress().AddLevel(1, 2, 3);
            GameHost.Click("RetryButton");
            Finish(0);
            Assert.EndsWith("scene RunLevel", Run("click NextLvlBtn"));
            Assert.Equal(2, Constant.world);
            Assert.Equal(1, Constant.level);
        }
        finally
        {
            // world and level are static, so they are put back for the tests that follow.
            Constant.world = 1;
            Constant.level = 1;
        }
    }

    [Fact]
    public void LossShowsTheLoseScreenAndPaysNothing()
    {
        Play(1);
        Finish(10);
        Assert.True(GameObject.Find("LoseContainer").activeSelf);
        Assert.Null(GameObject.Find("WinContainer"));
        Assert.Equal(0f, Constant.money);
        // A loss leaves the level's saved stars at -1.
        Assert.Equal(-1, SaveLoad.Load().levelStars[1][1]);
    }
}
