// Stand-in for the vendor platform's MauiPlatformService: tells which target platform a folder of a
// MAUI project's Platforms folder holds the code of (Platforms/Android for the android platform of
// net10.0-android, say).
using System;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Maui
{
  [SolutionComponent]
  public class MauiPlatformService
  {
    /// <summary>The platform of one of the project's target frameworks whose folder the location is, or null.</summary>
    public MauiPlatformInfo GetTargetPlatformIdentifier(IProject project, VirtualFileSystemPath location)
    {
      if (location == null || !Equals(location.Parent, project.Location.Combine("Platforms"))) return null;
      var platform = project.TargetFrameworkIds.Select(id => id.PlatformIdentifier)
        .FirstOrDefault(id => !string.IsNullOrEmpty(id) && string.Equals(id, location.Name, StringComparison.OrdinalIgnoreCase));
      return platform == null ? null : new MauiPlatformInfo(platform);
    }
  }
}
