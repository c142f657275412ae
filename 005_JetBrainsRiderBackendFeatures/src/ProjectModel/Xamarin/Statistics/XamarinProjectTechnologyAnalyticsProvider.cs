/*
 * Reports Xamarin usage-statistics labels for Xamarin projects that are not .NET Core. It yields
 * "Xamarin", then "Xamarin.Mac" and "Xamarin.Android" when those checks pass, then the name of
 * each target framework found in a fixed set.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.IDE.UsageStatistics;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Statistics
{
  [ShellComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class XamarinProjectTechnologyAnalyticsProvider : IProjectTechnologyAnalyticsProvider
  {
    /// <summary>
    /// These framework names are yielded verbatim as labels. Matching uses the default comparer, so
    /// tfm.Name must equal one of these strings exactly, including case.
    /// </summary>
    private static readonly HashSet<string> ourFrameworkSet = new()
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
      if (project.IsDotNetCoreProject()) yield break;
      if (!XamarinUtils.IsXamarinProject(project)) yield break;

      yield return "Xamarin";
      if (XamarinUtils.IsXamarinMac(project))
        yield return "Xamarin.Mac";
      if (XamarinUtils.IsXamarinAndroid(project))
        yield return "Xamarin.Android";

      foreach (var tfm in project.TargetFrameworkIds)
      {
        if (ourFrameworkSet.Contains(tfm.Name)) yield return tfm.Name;
      }
    }
  }
}
