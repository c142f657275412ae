/*
 * Chooses the build action for a file newly added to a project that XamarinUtils.IsXamarinMacios
 * accepts. Asset catalog files become ImageAsset before the project is consulted. Files under the
 * IPhoneResourcePrefix property become BundleResource. Storyboard and xib files become
 * INTERFACE_DEFINITION, and anything else gets null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers.Transactions.ProjectHostActions;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Backend.Features.Xamarin;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Backend.Features.Xamarin.XCode;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.BuildActions
{
  [ShellFeaturePart]
  public class MaciosNewFileBuildActionProvider : NewFileBuildActionProvider
  {
    [ShellComponent]
    private class Request : IProjectPropertiesRequest
    {
      public IEnumerable<string> RequestedProperties => new[] { IPhoneResourcePrefix };
    }

    public override bool IsApplicable(IProject project) => XamarinUtils.IsXamarinMacios(project);
    public static string IPhoneResourcePrefix = "IPhoneResourcePrefix";

    public override BuildAction GetBuildAction(IProjectFolder parentFolder, VirtualFileSystemPath location)
    {
      // This check needs only the path, so it runs before the project lookup and takes priority
      // over the prefix rule.
      if (JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync.Utils.IsAssetCatalogResource(location))
        return XamarinBuildAction.ImageAsset;

      var project = Assertion.NotNull(parentFolder.GetProject(), "parentFolder.GetProject()");
      // Unlike the Android provider, this has no base fallback: a miss in both lookups returns
      // null.
      return XamarinBuildAction.GetBuildActionFromPrefixProperty(location.ToNativeFileSystemPath(), project, IPhoneResourcePrefix, XamarinBuildAction.BundleResource)
             ?? GetPredefinedBuildAction(location.ToNativeFileSystemPath());
    }

    [CanBeNull]
    private static BuildAction GetPredefinedBuildAction([NotNull] FileSystemPath location)
    {
      // Either file kind gives the same action; every other file gets null.
      if (MaciosUtils.IsStoryboard(location) || MaciosUtils.IsXib(location))
        return BuildAction.INTERFACE_DEFINITION;
      return null;
    }
  }
}
