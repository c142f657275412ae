// Stand-in for the vendor platform's ChunkedMarkAsDirty: marks the files that need analysing again, a chunk at a time (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  [SolutionComponent]
  public class ChunkedMarkAsDirty
  {
  }
}
