// Stand-in for the vendor platform's PersistentIndexManager (a host of the IDE's persistent caches).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Caches
{
  [SolutionComponent]
  public class PersistentIndexManager : IPersistentIndexManager
  {
  }
}
