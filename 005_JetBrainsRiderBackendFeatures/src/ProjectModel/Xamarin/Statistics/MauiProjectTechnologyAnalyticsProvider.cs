/*
 * Reports MAUI usage-statistics labels for .NET Core MAUI projects. "MAUI" comes first, then one
 * label for each platform check that passes (Android, iOS, Macios, tvOS, watchOS), then
 * "MAUI.BlazorHybrid" for Razor SDK projects. The checks are independent, so a project targeting
 * several platforms yields several labels; non-.NET Core or non-MAUI projects yield none.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.IDE.UsageStatistics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Maui;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Statistics
{
  [ShellComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class MauiProjectTechnologyAnalyticsProvider : IProjectTechnologyAnalyticsProvider
  {
    public IEnumerable<string> GetProjectTechnology(IProject project)
    {
      if (!project.IsDotNetCoreProject()) yield break;
      if (!project.IsMauiProject()) yield break;

      yield return "MAUI";
      if (XamarinUtils.IsXamarinAndroid(project))
        yield return "MAUI.Android";
      if (XamarinUtils.IsXamarinIOS(project))
        yield return "MAUI.IOS";
      if (XamarinUtils.IsXamarinMacios(project))
        yield return "MAUI.MacOS";
      if (XamarinUtils.IsXamarinTVOS(project))
        yield return "MAUI.TVOS";
      if (XamarinUtils.IsXamarinWatchOS(project))
        yield return "MAUI.WatchOS";
      if (XamarinUtils.IsRazorSdkProject(project))
        yield return "MAUI.BlazorHybrid";
    }
  }
}
