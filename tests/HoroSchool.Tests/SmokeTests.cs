using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void StartReachesLoading()
    {
        Game.Start();
        Assert.Equal("V1.0 Q3", Game.Text("LoadingSceneDirector/VersionText"));
        Game.Do("click startButton/button");
        Assert.Equal("GameStage", Engine.LoadedLevel);
    }
}
