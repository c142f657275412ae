/*
 * Test frameworks reported when analysis starts; Other covers any unlisted framework.
 */
namespace JetBrains.dotCover.Model.Interface.Statistics
{
    public enum StatsUnitTestingFramework
    {
        MsTest,
        NUnit,
        XUnit,
        Other
    }
}
