/*
 * Reports technology tags for a project. Projects that are .NET Core style or not Xamarin get no
 * tags. Others get "Xamarin", then Mac and Android tags when they apply, then each target
 * framework name found in a fixed set.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Diagnostics;
using JetBrains.Help.NuGet;
using JetBrains.IDE.UsageStatistics;
using JetBrains.ProjectModel;
using JetBrains.Util;


namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  [ShellComponent]
  public class XamarinProjectTechnologyProvider : IProjectTechnologyProvider
  {
    /// <summary>
    /// Target framework names that are reported as they stand when a project targets them; other
    /// framework names add no tag.
    /// </summary>
    private static readonly JetHashSet<string> ourFrameworkSet = new JetHashSet<string>
    {
      "Xamarin.iOS",
      "Xamarin.PlayStation3",
      "Xamarin.PlayStation4",
      "Xamarin.PlayStationVita",
      "Xamarin.WatchOS",
      "Xamarin.TVOS",
      "Xamarin.Xbox360",
      "Xamarin.XboxOne"
    };

    public IEnumerable<string> GetProjectTechnology(IProject project)
    {
      // This check runs first, so a .NET Core style project yields no tags even if it targets
      // Xamarin frameworks.
      if (project.IsDotNetCoreProject())
        yield break;

      if (!project.IsXamarinProject())
        yield break;

      yield return "Xamarin";

      if (project.IsXamarinMac())
        yield return "Xamarin.Mac";

      if (project.IsXamarinAndroid())
        yield return "Xamarin.Android";

      // A project that targets several frameworks from the set yields a tag for each of them.
      foreach (var frameworkId in project.TargetFrameworkIds)
      {
        if (ourFrameworkSet.Contains(frameworkId.Name))
          yield return frameworkId.Name;
      }
    }
  }
}
