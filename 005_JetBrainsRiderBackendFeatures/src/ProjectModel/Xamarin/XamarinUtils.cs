/*
 * Extension helpers that classify projects by their target frameworks and read platform-specific
 * project properties. Most checks pass when any target framework carries the matching flag.
 * IsXamarinMacios and IsXamarinProject combine the narrower checks, so Android or any Apple
 * platform marks a project as Xamarin.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;


namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  public static class XamarinUtils
  {
    public static bool IsXamarinAndroid([NotNull] this IProject project)
    {
      return project.TargetFrameworkIds.Any(x => x.IsXamarinAndroid);
    }
    public static bool IsXamarinMacios([NotNull] this IProject project)
    {
      // The four Apple checks run first; a framework flagged only as Macios still counts through
      // the final check.
      if(project.IsXamarinIOS() || project.IsXamarinMac() || project.IsXamarinWatchOS() || project.IsXamarinTVOS())
        return true;
      
      return project.TargetFrameworkIds.Any(x => x.IsXamarinMacios);
    }
    public static bool IsXamarinIOS([NotNull] this IProject project)
    {
      return project.TargetFrameworkIds.Any(x => x.IsXamarinIOS);
    }
    public static bool IsXamarinMac([NotNull] this IProject project)
    {
      // A framework flagged as Xamarin.Mac is enough; failing that, a .NET Framework project
      // counts when its requested UseXamMacFullFramework property equals "True" in any case, such
      // as "true".
      if(project.TargetFrameworkIds.Any(x => x.IsXamarinMac))
        return true;
      
      // https://developer.xamarin.com/guides/mac/getting_started/macos-software-requirements/#Basic_Xamarin_mac_requirements
      if(project.TargetFrameworkIds.Any(x => x.IsNetFramework) 
         && string.Equals(project.GetUniqueRequestedProjectProperty("UseXamMacFullFramework"), "True", StringComparison.OrdinalIgnoreCase))
        return true;

      return false;
    } 
    public static bool IsXamarinWatchOS([NotNull] this IProject project)
    {
      return project.TargetFrameworkIds.Any(x => x.IsXamarinWatchOS);
    }
    public static bool IsXamarinTVOS([NotNull] this IProject project)
    {
      return project.TargetFrameworkIds.Any(x => x.IsXamarinTVOS);
    }
    public static bool IsXamarinProject([NotNull] this IProject project)
    {
      return project.IsXamarinMacios() || project.IsXamarinAndroid();
    }
    /// <summary>
    /// Only target frameworks that are both Xamarin and .NET Core app count, so classic Xamarin
    /// projects return false.
    /// </summary>
    /// <summary>
    /// A project of the Razor SDK (a MAUI Blazor Hybrid app).
    /// </summary>
    public static bool IsRazorSdkProject([NotNull] this IProject project)
    {
      // Compares the core platform's SDK name ignoring case; when the platform info is missing,
      // null is compared and the result is false.
      return string.Equals(project.ProjectProperties.DotNetCorePlatform?.Sdk, "Microsoft.NET.Sdk.Razor", StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// Both flags must be on the same target framework, so a project that pairs a classic Xamarin
    /// framework with a separate netcoreapp framework does not match.
    /// </summary>
    public static bool IsModernXamarinProject([NotNull] this IProject project)
    {
      return project.TargetFrameworkIds.Any(x => (x.IsXamarinMacios || x.IsXamarinAndroid) && x.IsNetCoreApp);
    }

    [CanBeNull]
    public static string GetRequestedAndroidProjectProperty([NotNull] this IProject project, [NotNull] string propertyName)
    {
      // Reads the property only from Xamarin.Android target frameworks.
      return project.GetUniqueRequestedProjectProperty(propertyName, x => x.IsXamarinAndroid);
    }
    /// <summary>
    /// Whether the project is the one that the run configuration runs (its project file).
    /// </summary>
    public static bool IsProjectInRunConfiguration([NotNull] IProject project, [NotNull] RdRunConfiguration runConfiguration)
    {
      // Matches by project file: the run configuration's path string is parsed as a local virtual
      // path and then compared with the project file location.
      return project.ProjectFileLocation.Equals(runConfiguration.ProjectFilePath.ParseVirtualPathSafe(InteractionContext.Local));
    }
    [CanBeNull]
    public static string GetRequestedMaciosProjectProperty([NotNull] this IProject project, [NotNull] string propertyName)
    {
      // Works like the Android variant but reads only from frameworks flagged as Xamarin Macios.
      return project.GetUniqueRequestedProjectProperty(propertyName, x => x.IsXamarinMacios);
    }
  }
}
