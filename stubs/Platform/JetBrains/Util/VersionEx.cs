// Stand-in for the vendor platform's helpers of versions that drop a build and revision of zero.
using System;

namespace JetBrains.Util
{
  public static class VersionEx
  {
    /// <summary>The version without a build and revision of zero (13.0.0.0 is 13.0; 12.1.3 stays).</summary>
    public static Version ToVersionWithNoZeroesForBuildAndRevision(this Version version)
    {
      if (version == null) return null;
      if (version.Revision > 0) return new Version(version.Major, version.Minor, Math.Max(version.Build, 0), version.Revision);
      if (version.Build > 0) return new Version(version.Major, version.Minor, version.Build);
      return new Version(version.Major, version.Minor);
    }

    public static string ToStringWithNoZerosForBuildAndRevision(this Version version) => version.ToVersionWithNoZeroesForBuildAndRevision().ToString();
  }
}
