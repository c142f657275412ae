/*
 * Navigation kinds, each named source-to-target, reported through NavigationPerformed.
 */
namespace JetBrains.dotCover.Model.Interface.Statistics
{
    public enum StatsNavigationType
    {
        CoverageTreeToSourceCode,
        ReverseCoverageToTests,
        HotspotsToSourceCode,
    }
}
