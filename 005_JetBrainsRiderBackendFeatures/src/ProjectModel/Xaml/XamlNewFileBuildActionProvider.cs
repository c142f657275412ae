/*
 * Chooses build actions for newly added files in projects that can hold XAML. IsApplicable decides
 * whether the provider takes part for a project, and GetBuildAction then gives .xaml files the
 * PAGE action while leaving all other files to the base rule.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.Editing;
using JetBrains.MelbeTra.Psi.Xaml.Impl;
using JetBrains.MelbeTra.Psi.Xaml.Impl.Util;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xaml
{
  [ShellFeaturePart]
  public class XamlNewFileBuildActionProvider : NewFileBuildActionProvider
  {
    public override bool IsApplicable(IProject project)
    {
      var moduleCache = XamlModulePlatformCache.GetInstance(project);
      // Checks each target framework in turn and stops at the first whose possible XAML platforms
      // include the ProjectFileId flag; a project with no target frameworks is not applicable.
      foreach (TargetFrameworkId targetFrameworkId in project.TargetFrameworkIds)
      {
        var platforms = moduleCache.GetPossibleXamlPlatforms(project, targetFrameworkId);
        if (platforms.HasFlag(XamlPlatform.ProjectFileId))
        {
          return true;
        }
      }
      return false;
    }

    public override BuildAction GetBuildAction(IProjectFolder parentFolder, VirtualFileSystemPath location)
    {
      // The extension match ignores case, so View.XAML also becomes a page.
      if (location.ExtensionNoDot.Equals("xaml", System.StringComparison.OrdinalIgnoreCase))
        return BuildAction.PAGE;

      return base.GetBuildAction(parentFolder, location);
    }
  }
}
