/*
 * Checks that RuleBuildInfo's singleton finds a build and an obstacle by name with their layout
 * fields filled, and returns null for an unknown or null name.
 */
using Xunit;

public class RuleBuildInfoTests
{
    [Fact]
    public void GetRuleLoadBuild_FindsTheEntriesOfTheLayoutData()
    {
        // Both lookups go through the same GetInstance() object, so both names must come from one
        // loaded set of layout data.
        RuleBuildDataBase build = RuleBuildInfo.GetInstance().GetRuleLoadBuild("JJ1001");
        RuleBuildDataBase obstacle = RuleBuildInfo.GetInstance().GetRuleLoadBuild("Farm_Obs_6");

        Assert.Equal("JJ1001", build.name);
        Assert.True(build.assistBoxNumberX > 0 && build.assistBoxNumberY > 0);
        Assert.NotNull(build.ruleBuildHind);
        Assert.Equal("Farm_Obs_6", obstacle.name);
        // For the obstacle, the test only requires that its fore part sits above y 0.
        Assert.True(obstacle.ruleBuildFore.buildPosition.y > 0);
    }

    [Fact]
    public void GetRuleLoadBuild_AnswersNullForAnUnknownName()
    {
        // A missing key and a null key must both give null rather than throw, so callers can test
        // the result directly.
        Assert.Null(RuleBuildInfo.GetInstance().GetRuleLoadBuild("NoSuchBuild"));
        Assert.Null(RuleBuildInfo.GetInstance().GetRuleLoadBuild(null));
    }
}
