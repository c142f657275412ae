// Stand-in for the vendor platform's PersistentModelManager: the assembly explorer's list as the
// solution keeps it between sessions (the stand-in keeps it for the session only).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Persistence
{
  [SolutionComponent]
  public class PersistentModelManager
  {
  }
}
