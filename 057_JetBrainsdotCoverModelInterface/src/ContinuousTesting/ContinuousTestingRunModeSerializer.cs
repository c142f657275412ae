/*
 * Converts the run mode to and from its member name; text that fails Enum.TryParse, null included,
 * yields CoverNewAndOutdated rather than the first member.
 */
namespace JetBrains.dotCover.Model.Interface.ContinuousTesting;

public static class ContinuousTestingRunModeSerializer
{
    public static string Serialize(ContinuousTestingRunMode source) => source.ToString();

    public static ContinuousTestingRunMode ParseOrGetDefault(string source)
    {
        if (!Enum.TryParse(source, out ContinuousTestingRunMode mode))
            return ContinuousTestingRunMode.CoverNewAndOutdated;

        return mode;
    }
}
