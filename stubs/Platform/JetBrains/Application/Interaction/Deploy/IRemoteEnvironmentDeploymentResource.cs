// Stand-in for the vendor platform's IRemoteEnvironmentDeploymentResource: a set of files the
// backend deploys to the machine of a remote environment.
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Interaction.Deploy
{
  public interface IRemoteEnvironmentDeploymentResource
  {
    string Id { get; }
    string Name { get; }
    string Version { get; }
    IEnumerable<EntryForDeploy> GetEntries(Lifetime lifetime, JetRuntimeId runtimeId, RiderRemoteEnvironmentFolders commonFolders);
    IEnumerable<EntryForDeploy> GetEntriesWhenRunningFromSources(Lifetime lifetime, JetRuntimeId runtimeId, RiderRemoteEnvironmentFolders commonFolders);
    void PostProcessDeployedFiles(VirtualFileSystemPath baseFolder);
  }
}
