/*
 * Build-scope and run-mode choices for continuous testing; RunAll is 1, so a zero run mode matches
 * no member.
 */
namespace JetBrains.dotCover.Model.Interface.ContinuousTesting;

public enum ContinuousTestingBuildMode
{
    TestProjects,
    TestProjectsAndProjectsWithCoverage,
    WholeSolution
}

public enum ContinuousTestingRunMode
{
    RunAll = 1,
    RunNewAndOutdated,
    CoverNewAndOutdated,
}
