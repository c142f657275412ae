// Stand-in for the vendor build system's TeamCityProperties: whether the build runs on the build
// server (which sets TEAMCITY_VERSION). No build server runs here: the properties of a running build
// are none, and the folder of caches kept between builds is the machine's temporary folder.
using System.IO;
using JetBrains.Util;

namespace JetBrains.Build.Helpers.TeamCity
{
  public sealed class TeamCityProperties
  {
    public static bool GetIsRunningInTeamCity() => !string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("TEAMCITY_VERSION"));

    public static TeamCityProperties CreateFromRunningTeamCity() => new TeamCityProperties();

    /// <summary>The build agent's folder of caches kept between builds.</summary>
    public FileSystemPath GetPersistentCacheFolder() => FileSystemPath.Parse(Path.GetTempPath());
  }
}
