/*
 * Clears NuGet restore output for Xamarin.Android projects just before a NuGet change reloads
 * them.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Common;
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
      // The subscription lasts as long as the lifetime passed in, so no unsubscribe is needed.
      nuGetListener.BeforeReloadAffectedProject.Advise(lifetime, project => HandleAffectedProject(project));
    }

    private void HandleAffectedProject(IProject project)
    {
      if (XamarinUtils.IsXamarinAndroid(project))
      {
        var restoreOutputPath = myRestoreOutputPathResolver.GetRestoreOutputSystemPath(project);
        // If there is no restore output directory, there is nothing to delete.
        if (!restoreOutputPath.ExistsDirectory)
          return;

        // Each deletion is wrapped on its own in Logger.CatchIgnore, so a failure, such as a
        // missing stamp file, is ignored and the cleanup goes on.
        Logger.CatchIgnore(() => restoreOutputPath.Combine("project.assets.json.stamp").Delete());
        
        // The "*" pattern matches every immediate child directory of the restore output path.
        using var configDirectories = restoreOutputPath.GetChildDirectories("*").GetEnumerator();
        while (configDirectories.MoveNext())
        {
          var configDirectory = configDirectories.Current;
          Logger.CatchIgnore(() => configDirectory.Delete());
        }
      }
    }
  }
}
