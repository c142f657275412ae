/*
 * Serves deployment requests that arrive over the InteractionContextModel, using the injected set
 * of IRemoteEnvironmentDeploymentResource instances. The constructor binds four model endpoints to
 * private methods, so this component has to exist before those requests can be answered. Each
 * handler translates incoming Rd values with FromRd, delegates to the resource whose Id matches
 * the request's provider id, and converts the results back with ToRd.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Interaction.Deploy;
using JetBrains.Application.Parts;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Tasks;
using JetBrains.Util;

namespace JetBrains.Ijent;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]

public class DeploymentHost
{
  [NotNull] private readonly IEnumerable<IRemoteEnvironmentDeploymentResource> myResources;

  public DeploymentHost([NotNull] InteractionContextModel model, [NotNull] IEnumerable<IRemoteEnvironmentDeploymentResource> resources)
  {
    myResources = resources;

    model.GetDeploymentResources.SetSync((lifetime, runtimeId) => GetSourcesForDeploy(lifetime, runtimeId.FromRd()));

    // The two entry handlers differ only in which resource method they call, and both pass the
    // request lifetime straight through to the resource.
    model.GetEntries.SetSync((lifetime, request) => GetEntries(lifetime, request.ProviderId, request.RdRuntimeId.FromRd(), request.CommonFolders.FromRd()));

    model.GetEntriesWhenRunningFromSources.SetSync((lifetime, request) => GetEntriesWhenRunningFromSources(lifetime, request.ProviderId, request.RdRuntimeId.FromRd(), request.CommonFolders.FromRd()));

    // Registered with SetVoid, so the handler sends back no result.
    model.PostProcessDeployedFiles.SetVoid(request => PostProcessDeployedFiles(request.ProviderId, request.BasePath.FromRd()));
  }

  [NotNull]
  private List<RdDeploymentResource> GetSourcesForDeploy(Lifetime lifetime, [NotNull] JetRuntimeId runtimeId) => myResources.Select(x => x.ToRd()).ToList();

  [NotNull]
  private List<RdDeploymentEntry> GetEntries(Lifetime lifetime, [NotNull] string providerId, [NotNull] JetRuntimeId runtimeId, [NotNull] RiderRemoteEnvironmentFolders commonFolders) => GetResource(providerId).GetEntries(lifetime, runtimeId, commonFolders).Select(x => x.ToRd()).ToList();

  [NotNull]
  private List<RdDeploymentEntry> GetEntriesWhenRunningFromSources(Lifetime lifetime, [NotNull] string providerId, [NotNull] JetRuntimeId runtimeId, [NotNull] RiderRemoteEnvironmentFolders commonFolders) => GetResource(providerId).GetEntriesWhenRunningFromSources(lifetime, runtimeId, commonFolders).Select(x => x.ToRd()).ToList();

  private void PostProcessDeployedFiles([NotNull] string providerId, [NotNull] VirtualFileSystemPath baseFolder) => GetResource(providerId).PostProcessDeployedFiles(baseFolder);

  /// <summary>
  /// Single needs exactly one match, so an unknown provider id or two resources sharing an Id
  /// throws InvalidOperationException; the sequence is enumerated again on every lookup.
  /// </summary>
  [NotNull]
  private IRemoteEnvironmentDeploymentResource GetResource([NotNull] string resourceId) => myResources.Single(x => x.Id == resourceId);
}
