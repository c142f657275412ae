// Stand-in for the vendor platform's FrameworkDetectionUtils: reads the versions that frameworks'
// folders and properties name.
using System;

namespace JetBrains.Util.Frameworks
{
  public static class FrameworkDetectionUtils
  {
    /// <summary>The version a "v"-prefixed name gives ("v13" is 13.0, "v4.7.2" is 4.7.2), or null where it names none.</summary>
    public static Version ExtractExactVersion(string name)
    {
      if (string.IsNullOrEmpty(name)) return null;
      var text = name.StartsWith("v", StringComparison.OrdinalIgnoreCase) ? name.Substring(1) : name;
      if (int.TryParse(text, out var major)) return major < 0 ? null : new Version(major, 0);
      return Version.TryParse(text, out var version) ? version : null;
    }
  }
}
