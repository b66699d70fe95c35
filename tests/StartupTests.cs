using Xunit;

public class StartupTests : GameTest
{
    [Fact]
    public void BootLoadsWorldsAndShowsTheMainMenu()
    {
        Assert.Equal(2, Constant.GetWorlds().Count);
        Assert.Contains("scene: MainMenu", Run("show"));
    }
}
