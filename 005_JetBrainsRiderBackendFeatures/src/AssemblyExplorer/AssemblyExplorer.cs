using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content;

namespace JetBrains.Rider.Backend.Features.AssemblyExplorer
{
  /// <summary>
  /// The assembly explorer as the IDE opens it: a tree shown by the IDE over the descriptor, which the
  /// backend keeps in step through AssemblyExplorerHost.
  /// </summary>
  public class AssemblyExplorer : IAssemblyExplorer
  {
    public AssemblyExplorer(AssemblyExplorerDescriptor descriptor)
    {
      Descriptor = descriptor;
    }

    public IAssemblyExplorerDescriptor Descriptor { get; }
  }
}
