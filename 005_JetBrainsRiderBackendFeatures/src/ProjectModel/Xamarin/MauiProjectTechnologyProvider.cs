/*
 * Reports usage-statistics technology tags for MAUI projects. It yields nothing unless the project
 * passes both the IsDotNetCoreProject and IsMauiProject checks; otherwise it yields "MAUI"
 * followed by one tag for each platform that XamarinUtils detects.
 */
using System.Collections.Generic;
using JetBrains.IDE.UsageStatistics;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Maui;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  [ShellComponent]
  public class MauiProjectTechnologyProvider : IProjectTechnologyProvider
  {
    public IEnumerable<string> GetProjectTechnology(IProject project)
    {
      // Because this is an iterator, these checks run lazily when the caller enumerates the
      // result, not when the method is called.
      if (!project.IsDotNetCoreProject())
        yield break;
      if (!project.IsMauiProject())
        yield break;
      yield return "MAUI";
      // The platform checks are independent, so a project can produce several platform tags.
      if (XamarinUtils.IsXamarinAndroid(project)) yield return "MAUI.Android";
      if (XamarinUtils.IsXamarinIOS(project)) yield return "MAUI.IOS";
      if (XamarinUtils.IsXamarinMacios(project)) yield return "MAUI.MacOS";
      if (XamarinUtils.IsXamarinTVOS(project)) yield return "MAUI.TVOS";
      if (XamarinUtils.IsXamarinWatchOS(project)) yield return "MAUI.WatchOS";
    }
  }
}
