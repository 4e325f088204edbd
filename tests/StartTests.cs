using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewFarmLoadsFromTheTitleSavesAndLoadsAgain()
    {
        StartFarm(readySave: false);
        Assert.Contains("coinsCountLabel: 150", Do("screen"));
        Assert.Equal(6, Save()["grid_objs"]["patches"].Count);
        Assert.Equal(1, Save()["grid_objs"]["habitats"].Count);

        Do("quit");
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 1");
        Assert.Contains("coinsCountLabel: 150", Do("screen"));
        Assert.Equal(6, Save()["grid_objs"]["patches"].Count);
    }
}
