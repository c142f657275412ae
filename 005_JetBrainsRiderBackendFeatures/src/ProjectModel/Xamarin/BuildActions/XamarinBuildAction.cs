/*
 * Defines Xamarin build actions and registers default build action sets for them. The Android
 * actions apply when any active target framework is Xamarin Android. ImageAsset and BundleResource
 * apply when any framework satisfies IsXamarinMacios. A helper returns a given build action for
 * files that lie under a folder named by a project property.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.BuildActions
{
  public static class XamarinBuildAction
  {
    /// <summary>
    /// Resolves the property value relative to the project location and returns buildAction when
    /// that path is a prefix of location. It returns null when the property is empty or the path
    /// does not contain the file. For example, a value of Assets with the project in P matches
    /// P\Assets\a.png.
    /// </summary>
    [CanBeNull]
    public static BuildAction GetBuildActionFromPrefixProperty(FileSystemPath location, IProject project,
      string property, BuildAction buildAction)
    {
      var requestedProjectProperty = project.GetUniqueRequestedProjectProperty(property);
      if (requestedProjectProperty.IsNotEmpty() &&
          FileSystemPath.ParseRelativelyTo(requestedProjectProperty, project.Location.ToNativeFileSystemPath()).IsPrefixOf(location))
        return buildAction;
      return null;
    }

    [ShellComponent]
    private class AndroidDefaultBuildActionsProvider : MsBuildDefaultBuildActionsProvider
    {
      public override bool IsApplicable(IProjectProperties projectProperties)
      {
        // One matching framework among the active configurations is enough for this provider to
        // apply.
        return projectProperties.ActiveConfigurations.TargetFrameworkIds.Any(x => x.IsXamarinAndroid);
      }

      public override IEnumerable<BuildAction> DefaultBuildActions
      {
        get
        {
          // Returns a new array on every read, holding the four Android actions in a fixed order.
          return new[] { AndroidAsset, AndroidResource, AndroidJavaLibrary, AndroidAarLibrary };
        }
      }
    }

    [ShellComponent]
    private class MacDefaultBuildActionsProvider : MsBuildDefaultBuildActionsProvider
    {
      public override bool IsApplicable(IProjectProperties projectProperties)
      {
        return projectProperties.ActiveConfigurations.TargetFrameworkIds.Any(x => x.IsXamarinMacios);
      }

      public override IEnumerable<BuildAction> DefaultBuildActions
      {
        get
        {
          // A file can get only ImageAsset or BundleResource as defaults for Mac and iOS projects.
          return new[] { ImageAsset, BundleResource };
        }
      }
    }

    /// <summary>
    /// Reading these fields from the nested providers triggers this class's static initialization,
    /// so they are set before DefaultBuildActions returns them.
    /// </summary>
    public static readonly BuildAction AndroidAsset = BuildAction.GetOrCreate("AndroidAsset");
    public static readonly BuildAction AndroidResource = BuildAction.GetOrCreate("AndroidResource");
    public static readonly BuildAction AndroidJavaLibrary = BuildAction.GetOrCreate("AndroidJavaLibrary");
    public static readonly BuildAction AndroidAarLibrary = BuildAction.GetOrCreate("AndroidAarLibrary");
    public static readonly BuildAction ImageAsset = BuildAction.GetOrCreate("ImageAsset");
    public static readonly BuildAction BundleResource = BuildAction.GetOrCreate("BundleResource");
  }
}
