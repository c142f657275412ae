/*
 * Turns a single SqlPlatforms flag into its version number by stripping a leading Sql from the
 * enum name and parsing the rest; a flag named Sql130 gives 130, and a name with letters after the
 * prefix gives null.
 */
using System;
using JetBrains.ProjectModel.Properties.Sqlproj;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj;

public static class SqlPlatformsExt
{
    public static int? ExtractPlatformNumber(this SqlPlatforms platforms)
    {
        if (!platforms.IsValidSinglePlatform())
            return null;

        var s = platforms.ToString();
        if (s.StartsWith("Sql"))
            s = s.Remove(0, 3);

        if (!int.TryParse(s, out var result))
            return null;

        return result;
    }
    
    private static bool IsValidSinglePlatform(this SqlPlatforms platforms)
    {
        return platforms.IsSinglePlatform() && platforms != SqlPlatforms.Sql80;
    }

    private static bool IsSinglePlatform(this SqlPlatforms platforms)
    {
        // The test x & (x - 1) == 0 holds only when at most one bit is set, so flag combinations
        // are rejected.
        return platforms != SqlPlatforms.Unknown && (platforms & (platforms - 1)) == 0;
    }
}
