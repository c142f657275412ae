/*
 * When a build request arrives and the solution has web projects, waits for the build to finish.
 * It then copies the output assembly and pdb of each successfully built, referenced project into
 * the Bin folder of every web site that did not itself build successfully. Project data is read
 * under the solution read lock. Exceptions are logged instead of being passed to the builder.
 */
#nullable disable

using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.ProjectsHost.Impl.Hosts;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Web.Sites
{
  [SolutionComponent]
  public class WebSitesSolutionBuilderSupport
  {
    private readonly ILogger myLogger;
    private readonly ISolution mySolution;

    public WebSitesSolutionBuilderSupport(ILogger logger, ISolution solution)
    {
      myLogger = logger;
      mySolution = solution;
    }

    public void HandleBuildRequest(SolutionBuilderRequest builderRequest)
    {
      // Catch logs any exception, so a failure here does not break the build request itself.
      myLogger.Catch(() => HandleBuildRequestInternal(builderRequest));
    }

    private void HandleBuildRequestInternal(SolutionBuilderRequest builderRequest)
    {
      List<IProject> webSiteProjects;
      // The web project list is taken once, when the request starts; projects added during the
      // build are not considered.
      using (mySolution.Locks.UsingReadLock())
        webSiteProjects = mySolution.GetAllProjects().Where(x => x.IsWebProject()).ToList();
      if (webSiteProjects.IsEmpty())
        return;
      myLogger.Verbose("Use website support for the build request");

      // The subscription lives only as long as the request; every state change other than a new
      // FINISHED value is ignored.
      builderRequest.State.Change.Advise_HasNew(builderRequest.Lifetime, state =>
      {
        if (state.New != BuildRunState.FINISHED) return;
        myLogger.Catch(() =>
          CopyOutputAssembliesToWebSiteBin(builderRequest, webSiteProjects));
      });
    }

    private void CopyOutputAssembliesToWebSiteBin(SolutionBuilderRequest builderRequest, List<IProject> webSiteProjects)
    {
      myLogger.Verbose("Copy output assemblies to WebSite bin directory...");
      // Only projects whose build reported no errors are used as copy sources.
      var successupdatedProjects = builderRequest.Projects
        .Where(request => !request.HasErrors.Value)
        .Select(x=>x.Project)
        .ToList();
      using (mySolution.Locks.UsingReadLock())
        foreach (var webProject in webSiteProjects)
        {
          // Invalid web projects and web projects that built successfully in this request are
          // skipped.
          if (!webProject.IsValid() || successupdatedProjects.Contains(webProject)) continue;
          // The Bin folder is never created here; if it is missing, the site is skipped.
          var webSiteBinDirectoryPath = webProject.Location.Combine("Bin");

          if (!webSiteBinDirectoryPath.ExistsDirectory)
          {
            myLogger.Verbose("WebSite bin directory does not exists");
            continue;
          }

          foreach (var project in successupdatedProjects)
          {
            if (!project.IsValid() ||
                !webProject.IsReferences(project)) continue;

            var outputFilePath = WebSiteReferences.GetReferenceOutputFilePath(project);
            if (outputFilePath.IsNullOrEmpty()) continue;

            // The debug symbols sit next to the assembly, for example Lib.dll and Lib.pdb.
            var paths = new[]
              { outputFilePath, outputFilePath.ChangeExtension("pdb") };
            foreach (var path in paths)
            {
              // Relative or missing files, such as an absent pdb, are skipped without a message.
              if (!path.IsAbsolute || !path.ExistsFile) continue;
              var targetFilePath = webSiteBinDirectoryPath.Combine(path.Name);
                
              builderRequest.AddOutputBuildMessage(JetBrains.Platform.BuildEvents.OutputKind.Information,
                $"Copy \"{path}\" -> \"{targetFilePath}\"", null);
              myLogger.Verbose($"Copy \"{path}\" -> \"{targetFilePath}\"...");
              // Existing files are overwritten, and a failed copy is swallowed so that the
              // remaining files are still copied.
              myLogger.CatchSilent(() => path.CopyFile(targetFilePath, true));
            }
          }
        }
    }
  }
}
