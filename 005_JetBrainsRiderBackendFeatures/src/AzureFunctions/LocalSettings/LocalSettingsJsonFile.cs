/*
 * Fixes the settings file name and builds its path directly under the project's location
 * directory.
 */
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.LocalSettings
{
  internal static class LocalSettingsJsonFile
  {
    internal static string Name => "local.settings.json";
    
    internal static VirtualFileSystemPath GetPath(IProject project)
    {
      return project.Location / Name;
    }
  }
}
