// Stand-in for the vendor platform's TopLevelEntryPointDiffNodeObsolete: the node of an assembly diff
// of a program's top-level entry point: its program type in the current and in the old assembly.
// The diff here reads the assemblies' metadata, where the entry point is its program type's method.
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public abstract class TopLevelEntryPointDiffNodeObsolete : ExplorerNode, INodeDiffStateObsolete
  {
    protected TopLevelEntryPointDiffNodeObsolete(ExplorerNode parent) : base(parent) { }

    public abstract AssemblyDiffState DiffState { get; }
    public abstract IDeclaredElementEnvoy ProgramTypeEnvoy { get; }
    public abstract IDeclaredElementEnvoy AdditionalDiffProgramTypeEnvoy { get; }
  }
}
