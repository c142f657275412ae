/*
 * Joins recent coverage configurations into one '|'-separated string and splits it back. Each
 * configuration writes itself through its own Serialize method; parsing hands each piece to
 * CoverageConfigurationSerializer.TryParse and silently skips pieces that fail, so one bad entry
 * doesn't discard the rest.
 */
using System.Text;
using JetBrains.dotCover.Core.ProfilerConfigurator;
using JetBrains.dotCover.Core.Util;
using JetBrains.Util;

namespace JetBrains.dotCover.Model.Interface.History;

public static class RecentConfigurationsSerializer
{
    private const char Separator = '|';

    public static string Serialize(IReadOnlyList<CoverageConfiguration> source)
    {
        source.AssertNotNull("source");

        var sb = new StringBuilder();
        foreach (var configuration in source)
        {
            if (sb.Length > 0)
                sb.Append(Separator);

            sb.Append(configuration.Serialize());
        }

        return sb.ToString();
    }

    public static IReadOnlyList<CoverageConfiguration> ParseOrGetEmpty(string source)
    {
        // Null or empty input returns a shared empty array instead of a new list.
        if (source.IsNullOrEmpty())
            return EmptyArray<CoverageConfiguration>.Instance;

        var values = new List<CoverageConfiguration>();
        foreach (var part in source.Split(Separator))
        {
            if (CoverageConfigurationSerializer.TryParse(part, out var configuration))
                values.Add(configuration);
        }

        return values;
    }
}
