/*
 * Chooses the build action for a file newly added to a project that XamarinUtils.IsXamarinAndroid
 * accepts. The nested Request names the two prefix properties so they are requested for the
 * project, which the lookups in GetBuildAction then read. A match on the assets prefix gives
 * AndroidAsset, a match on the resource prefix gives AndroidResource, and otherwise the base
 * provider decides.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers.Transactions.ProjectHostActions;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Backend.Features.Xamarin;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.BuildActions
{
  [ShellFeaturePart]
  public class AndroidNewFileBuildActionProvider : NewFileBuildActionProvider
  {
    [ShellComponent]
    private class Request : IProjectPropertiesRequest
    {
      public IEnumerable<string> RequestedProperties => new[] { MonoAndroidAssetsPrefix, MonoAndroidResourcePrefix };
    }

    public override bool IsApplicable(IProject project) => XamarinUtils.IsXamarinAndroid(project);

    public static string MonoAndroidAssetsPrefix = "MonoAndroidAssetsPrefix";
    public static string MonoAndroidResourcePrefix = "MonoAndroidResourcePrefix";

    public override BuildAction GetBuildAction(IProjectFolder parentFolder, VirtualFileSystemPath location)
    {
      var project = Assertion.NotNull(parentFolder.GetProject(), "parentFolder.GetProject()");
      // The assets prefix is tried first, so a path matching both prefixes becomes AndroidAsset; a
      // null result passes on to the next lookup.
      return XamarinBuildAction.GetBuildActionFromPrefixProperty(location.ToNativeFileSystemPath(), project, MonoAndroidAssetsPrefix, XamarinBuildAction.AndroidAsset)
             ?? XamarinBuildAction.GetBuildActionFromPrefixProperty(location.ToNativeFileSystemPath(), project, MonoAndroidResourcePrefix, XamarinBuildAction.AndroidResource)
             ?? base.GetBuildAction(parentFolder, location);
    }
  }
}
