// Stand-in for the vendor platform's DotNetCoreLaunchSettingsJsonProfileProvider: reads the launch
// profiles of a project's Properties/launchSettings.json.
using System.IO;
using System.Text.Json;
using JetBrains.Util;

namespace JetBrains.ProjectModel.DotNetCore
{
  [SolutionComponent]
  public class DotNetCoreLaunchSettingsJsonProfileProvider
  {
    private readonly ILogger myLogger;

    public DotNetCoreLaunchSettingsJsonProfileProvider(ILogger logger) { myLogger = logger; }

    private static string FileOf(IProject project) => Path.Combine(project.ProjectFileLocation.Parent.FullPath, "Properties", "launchSettings.json");

    public bool HasLaunchSettingsJson(IProject project) => File.Exists(FileOf(project));

    /// <summary>The profiles of the project's launch settings; none when it has no readable file.</summary>
    public LaunchSettingsJson TryGetLaunchJsonSettingsProfiles(IProject project)
    {
      try
      {
        return HasLaunchSettingsJson(project) ? LaunchSettingsJson.Parse(File.ReadAllText(FileOf(project))) : LaunchSettingsJson.Empty;
      }
      catch (JsonException e)
      {
        myLogger.Warn(e, "Cannot read the launch settings of " + project.Name);
        return LaunchSettingsJson.Empty;
      }
    }
  }
}
