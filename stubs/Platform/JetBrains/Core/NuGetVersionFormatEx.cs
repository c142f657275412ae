// Stand-in for the vendor platform's formatting of package versions by a NuGet format string.
using NuGet.Versioning;

namespace JetBrains.Core
{
  public static class NuGetVersionFormatEx
  {
    public static string ToString(this SemanticVersion version, string format) => version.ToString(format, VersionFormatter.Instance);
  }
}
