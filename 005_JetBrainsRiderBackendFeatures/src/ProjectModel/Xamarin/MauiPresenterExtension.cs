/*
 * Tags folders of MAUI projects in the project model view with a "MauiPlatformFolder" entry. Its
 * value is the target platform identity that the solution's MauiPlatformService reports for the
 * folder location. Folders with no project, outside a MAUI project, or with no platform match fall
 * back to the base implementation.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Maui;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;

[ShellComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class MauiPresenterExtension : ProjectModelViewPresenterExtension
{
  public override bool TryAddUserData(IProjectFolder projectFolder, out string name, out string value)
  {
    var iProject = projectFolder.GetProject();
    if (iProject == null || !iProject.IsMauiProject())
    {
      return base.TryAddUserData(projectFolder, out name, out value);
    }

    var mauiPlatformInfo = iProject.GetSolution().GetComponent<MauiPlatformService>()
      .GetTargetPlatformIdentifier(iProject, projectFolder.Location);
    if (mauiPlatformInfo == null)
    {
      return base.TryAddUserData(projectFolder, out name, out value);
    }

    name = "MauiPlatformFolder";
    value = mauiPlatformInfo.Identity;
    return true;
  }
}
