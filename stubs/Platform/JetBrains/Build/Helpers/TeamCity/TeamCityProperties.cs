// Stand-in for the vendor build system's TeamCityProperties: whether the build runs on the build
// server (which sets TEAMCITY_VERSION), and the build's properties, which the server writes to the
// file that TEAMCITY_BUILD_PROPERTIES_FILE names (lines of `name=value`).
using System.Collections.Generic;
using System.IO;
using JetBrains.Util;

namespace JetBrains.Build.Helpers.TeamCity
{
  public sealed class TeamCityProperties
  {
    private readonly Dictionary<string, string> myProperties = new Dictionary<string, string>();

    public static bool GetIsRunningInTeamCity() => !string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("TEAMCITY_VERSION"));

    public static TeamCityProperties CreateFromRunningTeamCity()
    {
      var result = new TeamCityProperties();
      var file = System.Environment.GetEnvironmentVariable("TEAMCITY_BUILD_PROPERTIES_FILE");
      if (!string.IsNullOrEmpty(file) && File.Exists(file))
        foreach (var line in File.ReadAllLines(file))
        {
          var separator = line.IndexOf('=');
          if (separator > 0 && !line.StartsWith("#")) result.myProperties[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim().Replace("\\:", ":").Replace("\\\\", "\\");
        }
      return result;
    }

    /// <summary>The build agent's folder of caches kept between builds.</summary>
    public FileSystemPath GetPersistentCacheFolder() =>
      FileSystemPath.Parse(myProperties.TryGetValue("agent.persistent.cache.dir", out var folder) ? folder : Path.GetTempPath());
  }
}
