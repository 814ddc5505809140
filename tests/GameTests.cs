using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time, each through the example's own scenes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    [Fact]
    public void TitleSubtitleBlinksAndSpaceStartsStage01()
    {
        Host.Load("Title");
        Run("frames 19");
        Assert.StartsWith("title: subtitle shown", Host.State());
        Run("frames 1");
        Assert.StartsWith("title: subtitle hidden", Host.State());
        Run("frames 20");
        Assert.StartsWith("title: subtitle shown", Host.State());
        Run("frames 20");
        Assert.StartsWith("title: subtitle hidden", Host.State());
        Run("key space", "frames 1");
        Assert.StartsWith("Stage01: player (0.00, 1.00, 0.00)", Host.State());
    }
}
