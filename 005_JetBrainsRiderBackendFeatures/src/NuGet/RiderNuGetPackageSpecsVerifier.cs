/*
 * Answers the frontend's package spec verification request by comparing the assets file from
 * Rider's own restore with one produced by running the .NET CLI restore on the same project. The
 * item id is resolved to a project, and an output folder is chosen. A silent forced restore is
 * then requested, and a custom step is enqueued on the operator. That step moves
 * project.assets.json aside, runs the CLI restore, copies the new file aside, and compares the two
 * texts. The result goes back through VerifyPackageSpecsFinish, using the shared fail result when
 * the project or the CLI cannot be found.
 */
using System;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.ProjectModel.NuGet.Logging;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.Shell;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.Util.Tree;
using JetBrains.Util;
using JetBrains.Util.Extension;
using JetBrains.Util.Threading;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionComponent]
  public class RiderNuGetPackageSpecsVerifier
  {
    
    /// <summary>
    /// Shared result sent when verification cannot run; no comparison is made and both
    /// texts are empty.
    /// </summary>
    private static readonly RdNuGetVerifyPackageSpecsResult ourFailResult = new RdNuGetVerifyPackageSpecsResult(false, "", "");

    public RiderNuGetPackageSpecsVerifier(Lifetime lifetime,
      SolutionModel solutionModel,
      IShellLocks locks,
      ProjectModelViewHost projectModelViewHost, 
      NuGetOperator nuGetOperator,
      NuGetHost nuGetHost, 
      ISolutionToolset riderSolutionToolset,
      NuGetRestoreOutputPathResolver restoreOutputPathResolver)
    {
      var rdHost = solutionModel.GetCurrentSolution().GetNuGetHost();
      // The handler stays subscribed for the component lifetime and runs once per request, with
      // the project view item id as input.
      rdHost.VerifyPackageSpecs.Advise(lifetime, itemId =>
      {
        // Null when the id does not name a project, for example a folder node; the frontend is
        // still answered so it does not wait.
        var project = projectModelViewHost.GetItemById<IProject>(itemId);
        if (project == null)
        {
          rdHost.VerifyPackageSpecsFinish(ourFailResult);
          return;
        }

        var outputPath = restoreOutputPathResolver.GetRestoreOutputSystemPath(project);
        // With no resolved restore output path, the default obj folder beside the project file is
        // used; for /src/App/App.csproj the assets file becomes /src/App/obj/project.assets.json.
        if (outputPath.IsEmpty) 
        {
          outputPath = project.ProjectFileLocation.Directory / "obj";
        }
        
        // Both restores write specTarget, so each result is copied to its own file before the next
        // restore can overwrite it.
        var specTarget = outputPath / "project.assets.json";
        var specRider = outputPath / "rider-project.assets.json";
        var specCli = outputPath / "cli-project.assets.json";

        // The restore is forced even if the spec file already exists, so the Rider copy reflects a
        // fresh run instead of an old file.
        nuGetOperator.RestoreAsync(
          NuGetNotificationMode.Silent, 
          NuGetRestoreStrategy.CreateEvenIfSpecFileAlreadyExists, 
          "RiderNuGetPackageSpecsVerifier");
        
        // The comparison is enqueued on the operator after the restore request, and its body is
        // queued as a task tied to the lifetime.
        nuGetOperator.EnqueueCustom(() =>
        {
          locks.Tasks.Queue(lifetime, () =>
          {
            try
            {
              nuGetHost.Log.Fire(NuGetLogMessage.IdeDebug($"Copy: {specTarget.FullPath} -> {specRider.FullPath}"));
              specTarget.CopyFile(specRider, true);
              nuGetHost.Log.Fire(NuGetLogMessage.IdeDebug($"Delete: {specTarget.FullPath}"));
              // Deleting the target after copying means a later copy to the CLI file only succeeds
              // if the CLI restore wrote the file again; copy or delete errors are logged and the
              // steps continue.
              specTarget.DeleteFile();
            }
            catch (Exception e)
            {
              nuGetHost.Log.Fire(NuGetLogMessage.IdeError($"{e}"));
            }
            
            // Without a .NET CLI toolset the error is logged and the fail result is sent, leaving
            // the Rider copy on disk.
            var dotnetCoreToolset = riderSolutionToolset.GetDotNetCoreToolset();
            if (dotnetCoreToolset == null)
            {
              nuGetHost.Log.Fire(NuGetLogMessage.IdeError(
                ".NET CLI does not exist. Please set up .NET CLI path in (File | Settings | Build, Execution, Deployment | Toolset and Build)"));
              locks.Queue(lifetime, "RiderNuGetPackageSpecsVerifier::Finishing", () => rdHost.VerifyPackageSpecsFinish(ourFailResult));
              return;
            }
            // The project path is quoted so paths with spaces reach the CLI as one argument; the
            // process runs in the project directory.
            var process = dotnetCoreToolset.Cli.CreateProcess("restore", new[] { $"\"{project.ProjectFileLocation.ToNativeFileSystemPath().FileAccessPath}\"" }, project.ProjectFileLocation.Directory, true);
            process.Start();
            // Both streams are drained before waiting for exit so the pipe buffers cannot fill.
            var errTask = process.StandardError.ReadToEndAsync();
            var message = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            var err = errTask.Result;
            nuGetHost.Log.Fire(NuGetLogMessage.IdeDebug(message));
            // Standard error is always logged as an error, even when it is empty.
            nuGetHost.Log.Fire(NuGetLogMessage.IdeError(err));

            try
            {
              nuGetHost.Log.Fire(NuGetLogMessage.IdeDebug($"Copy: {specTarget.FullPath} -> {specCli.FullPath}"));
              specTarget.CopyFile(specCli, true);
            }
            catch (Exception e)
            {
              nuGetHost.Log.Fire(NuGetLogMessage.IdeError($"{e}"));
            }

            // The comparison is exact text equality, so any difference in whitespace or ordering
            // counts as a mismatch; both texts are returned for display.
            var resultRider = specRider.ReadAllText2().Text;
            var resultCli = specCli.ReadAllText2().Text;
            var result = new RdNuGetVerifyPackageSpecsResult(resultRider == resultCli, resultRider, resultCli);
            nuGetHost.Log.Fire(NuGetLogMessage.IdeDebug("Verification Finishing"));  
            locks.Queue(lifetime, "RiderNuGetPackageSpecsVerifier::Finishing", () => rdHost.VerifyPackageSpecsFinish(result));
          });
        });
      });
    }
  }
}
