using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.NuGet.Searching;
using JetBrains.ProjectModel.NuGet.Searching.Fetching;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  /// <summary>
  /// Answers the NuGet tool window of the IDE: searches of the solution's package sources, the
  /// packages of a project (by its id in the project view) and restores of the solution's packages.
  /// The packages found go to the package checker, and each comes with the vulnerabilities it knows.
  /// </summary>
  [SolutionComponent]
  public class RiderNuGetManager
  {
    public RiderNuGetManager(Lifetime lifetime, ISolution solution, SolutionModel solutionModel, NuGetSearcher searcher, NuGetOperator nuGetOperator,
      NuGetNupkgStorage nupkgStorage, NuGetFrontendMetadataProvider metadataProvider, ProjectModelViewHost projectModelViewHost,
      NuGetPackageCheckerProvider packageCheckerProvider, NuGetVulnerablePackagesProvider vulnerablePackagesProvider, ILogger logger)
    {
      var host = solutionModel.GetCurrentSolution().GetNuGetHost();
      host.Search.SetAsync(async (requestLifetime, request) =>
      {
        var found = await searcher.SearchAsync(request.Query, searcher.GetFeedContext(), request.IncludePrerelease, request.Take, requestLifetime);
        return found.Select(metadata =>
        {
          var (id, version) = (metadata.Identity.Id, metadata.Identity.Version.OriginalVersion);
          packageCheckerProvider.FetchPackageCheck(id, version);
          return metadata.ToRd(false, nupkgStorage.GetAllNupkgsByName(id).Select(nupkg => nupkg.InstallationDirectory.FullPath).ToList(),
            FileSystemPath.Empty, vulnerablePackagesProvider.GetVulnerabilityInfo(id, version));
        }).ToList();
      });
      host.InstalledPackages.Set(projectId => metadataProvider.GetMetadata(projectModelViewHost.GetItemOrThrow<IProject>(projectId)));
      // The answer says whether the restore succeeded; a restore that failed is logged.
      host.Restore.SetAsync(async (_, request) =>
      {
        var result = NuGetOperationResult.Fail;
        try
        {
          result = (await nuGetOperator.RestoreAsync(request.Mode.FromRd(), request.Strategy.FromRd(), "Restore asked by the NuGet tool window")).Result;
        }
        catch (InvalidOperationException e)
        {
          logger.Warn(e.Message);
        }
        ApplyFinished.Fire(solution.GetAllProjects().ToList());
        return result == NuGetOperationResult.Success;
      });
    }

    /// <summary>Fires with the projects whose packages an operation of the tool window restored.</summary>
    public ISignal<ICollection<IProject>> ApplyFinished { get; } = new Signal<ICollection<IProject>>();

    /// <summary>Whether the credentials of the feeds are being set up again (the credential service then retries the providers that succeeded).</summary>
    public bool InitializedFeedCredentials { get; set; }

    /// <summary>What the credential service does when the feeds' credentials are set up again, and when a feed's canceled prompt is to be shown again.</summary>
    public Action InitializedFeedCredentialsAction { get; set; }
    public Action<string> RemoveFromCredentialPromptCancelCacheAction { get; set; }
  }
}
