// Stand-in for the vendor platform's PatchOperationsEngine: the solution's engine that applies
// versioned changes (patches) of documents.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine
{
  [SolutionComponent]
  public class PatchOperationsEngine
  {
    public static PatchOperationsEngine GetInstance(ISolution solution) => solution.GetComponent<PatchOperationsEngine>();
  }
}
