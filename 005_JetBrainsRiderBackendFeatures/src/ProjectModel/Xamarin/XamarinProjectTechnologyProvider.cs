/*
 * Reports usage-statistics technology tags for Xamarin projects that are not .NET Core projects.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.IDE.UsageStatistics;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectType;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Collections;
using JetBrains.ProjectModel.NuGetPackageManagement;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  [ShellComponent]
  public class XamarinProjectTechnologyProvider : IProjectTechnologyProvider
  {
    public IEnumerable<string> GetProjectTechnology(IProject project)
    {
      // .NET Core projects yield nothing here; MauiProjectTechnologyProvider only handles projects
      // that pass this same check.
      if (project.IsDotNetCoreProject())
        yield break;
      
      if (!XamarinUtils.IsXamarinProject(project)) yield break;
      
      // Every Xamarin project gets the base tag, and Mac and Android tags are added on top of it.
      yield return "Xamarin";
      if (XamarinUtils.IsXamarinMac(project)) yield return "Xamarin.Mac";
      if (XamarinUtils.IsXamarinAndroid(project)) yield return "Xamarin.Android";
      // The remaining platforms are reported through the project's target framework names, not
      // through XamarinUtils checks.
      foreach (var targetFrameworkId in project.TargetFrameworkIds)
      {
        // Only framework names found in ourFrameworkSet become tags; all other target frameworks
        // are skipped.
        if (ourFrameworkSet.Contains(targetFrameworkId.Name))
          yield return targetFrameworkId.Name;
      }
    }

    /// <summary>
    /// Allow-list of target framework names that are passed through unchanged as tags.
    /// </summary>
    private static readonly JetHashSet<string> ourFrameworkSet = new JetHashSet<string>()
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
  }
}
