using JetBrains.Lifetimes;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Vcs
{
  public partial class AssemblyDiffTreeHost
  {
    /// <summary>
    /// The tree's descriptor, over an explorer model of its own (a diff's nodes are not the assembly
    /// explorer's list), ordered as the assembly explorer orders; each update that it requests is
    /// synced to the IDE's tree (UpdateRequestedHandler) until the host's lifetime ends.
    /// </summary>
    private void InitializeDescriptor()
    {
      myDescriptor = new AssemblyExplorerDescriptor(myLifetime, mySolution, myShellLocks, new AssemblyExplorerModel(myLifetime),
        myAssemblyExplorerComparerProvider, mySolution.GetComponent<AssemblyExplorerStyles>());
      Descriptor.UpdateRequested += UpdateRequestedHandler;
      myLifetime.OnTermination(() => Descriptor.UpdateRequested -= UpdateRequestedHandler);
    }
  }
}
