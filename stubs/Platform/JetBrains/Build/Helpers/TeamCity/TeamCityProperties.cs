// Stand-in for the vendor build system's TeamCityProperties: whether the build runs on the build
// server (which sets TEAMCITY_VERSION).

namespace JetBrains.Build.Helpers.TeamCity
{
  public static class TeamCityProperties
  {
    public static bool GetIsRunningInTeamCity() => !string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("TEAMCITY_VERSION"));
  }
}
