/*
 * Reports usage-statistics technology tags for MAUI projects. A project that is not .NET Core
 * yields no tags. Otherwise each check runs on its own, so one project can yield several tags,
 * such as "MAUI" together with "MAUI.Android".
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Maui;
using JetBrains.IDE.UsageStatistics;
using System.Collections.Generic;


namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  [ShellComponent]
  public class MauiProjectTechnologyProvider : IProjectTechnologyProvider
  {
    public IEnumerable<string> GetProjectTechnology(IProject project)
    {
      // A non-.NET Core project ends the sequence here before any platform check runs.
      if (!project.IsDotNetCoreProject())
        yield break;
      if (project.IsMauiProject())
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
    }
  }
}
