/*
 * Converts the build mode to and from its enum member name for storage; any text that fails
 * Enum.TryParse, null included, falls back to TestProjects.
 */
namespace JetBrains.dotCover.Model.Interface.ContinuousTesting;

public static class ContinuousTestingBuildModeSerializer
{
    public static string Serialize(ContinuousTestingBuildMode source) => source.ToString();

    public static ContinuousTestingBuildMode ParseOrGetDefault(string source)
    {
        if (!Enum.TryParse(source, out ContinuousTestingBuildMode mode))
            return ContinuousTestingBuildMode.TestProjects;

        return mode;
    }
}
