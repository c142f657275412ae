using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Web.Iis
{
  /// <summary>
  /// While a project that IIS runs from its own folder (one whose Web.Config has IisHost's
  /// aspNetCore handler) is built, IIS is told to let its files go: an app_offline.htm in the
  /// project folder takes the application offline until the build finishes.
  /// </summary>
  [SolutionComponent]
  public class IisSolutionBuilderSupport
  {
    private const string AppOfflineFileName = "app_offline.htm";
    private readonly ILogger myLogger;

    public IisSolutionBuilderSupport(ILogger logger)
    {
      myLogger = logger;
    }

    public void HandleBuildRequest(SolutionBuilderRequest builderRequest)
    {
      myLogger.Catch(() => HandleBuildRequestInternal(builderRequest));
    }

    private void HandleBuildRequestInternal(SolutionBuilderRequest builderRequest)
    {
      var offlineFiles = new List<VirtualFileSystemPath>();
      foreach (var project in builderRequest.Projects.Select(p => p.Project).Where(IsRunByIis))
      {
        var offlineFile = project.Location.Combine(AppOfflineFileName);
        if (offlineFile.ExistsFile) continue;
        myLogger.Verbose($"Take {project.Name} offline in IIS for the build");
        System.IO.File.WriteAllText(offlineFile.FullPath, "<html><body>The application is being built.</body></html>");
        offlineFiles.Add(offlineFile);
      }

      if (offlineFiles.IsEmpty())
        return;

      builderRequest.State.Change.Advise_HasNew(builderRequest.Lifetime, state =>
      {
        if (state.New != BuildRunState.FINISHED) return;
        foreach (var offlineFile in offlineFiles)
          myLogger.CatchSilent(() => System.IO.File.Delete(offlineFile.FullPath));
      });
    }

    private static bool IsRunByIis(IProject project)
    {
      var webConfig = project.Location.Combine("Web.Config");
      return webConfig.ExistsFile && System.IO.File.ReadAllText(webConfig.FullPath).Contains("<aspNetCore ");
    }
  }
}
