// Stand-in for the vendor platform's AncmEnvironmentParameters of its IIS Express worker: the
// environment variables through which the ASP.NET Core module gets its launcher.
namespace JetBrains.Platform.IisExpressHost.Models
{
  public sealed class AncmEnvironmentParameters
  {
    public AncmEnvironmentParameters(string launcherPathVariableName, string launcherArgsVariableName, string preferEnvironmentVariablesVariableName,
      bool shouldPreferEnvironmentVariables)
    {
      LauncherPathVariableName = launcherPathVariableName;
      LauncherArgsVariableName = launcherArgsVariableName;
      PreferEnvironmentVariablesVariableName = preferEnvironmentVariablesVariableName;
      ShouldPreferEnvironmentVariables = shouldPreferEnvironmentVariables;
    }

    public string LauncherPathVariableName { get; }
    public string LauncherArgsVariableName { get; }
    public string PreferEnvironmentVariablesVariableName { get; }
    public bool ShouldPreferEnvironmentVariables { get; }
  }
}
