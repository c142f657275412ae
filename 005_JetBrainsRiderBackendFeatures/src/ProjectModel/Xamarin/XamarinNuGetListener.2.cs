/*
 * Clears NuGet restore output of Xamarin.Android projects just before NuGet reloads them. The
 * constructor subscribes for the component's lifetime. The handler deletes the assets stamp file
 * and every child directory of the restore output folder, catching failures per item so that one
 * failed delete doesn't stop the rest.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.Util;
using JetBrains.Util.Logging;


namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  [SolutionComponent]
  public class XamarinNuGetListener
  {
    private readonly NuGetRestoreOutputPathResolver myRestoreOutputPathResolver;

    public XamarinNuGetListener(Lifetime lifetime, RiderNuGetListener nuGetListener, NuGetRestoreOutputPathResolver restoreOutputPathResolver)
    {
      myRestoreOutputPathResolver = restoreOutputPathResolver;
      nuGetListener.BeforeReloadAffectedProject.Advise(lifetime, HandleAffectedProject);
    }

    private void HandleAffectedProject(IProject project) {
      if (!XamarinUtils.IsXamarinAndroid(project))
        return;

      var restoreOutputPath = myRestoreOutputPathResolver.GetRestoreOutputSystemPath(project);
      // There is nothing to clean when the restore output folder doesn't exist.
      if (!restoreOutputPath.ExistsDirectory)
        return;

      Logger.CatchIgnore(() => restoreOutputPath.Combine("project.assets.json.stamp").Delete());
      foreach (var configDirectory in restoreOutputPath.GetChildDirectories("*"))
        Logger.CatchIgnore(() => configDirectory.Delete());
    }
  }
}
