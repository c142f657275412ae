// Stand-in for the vendor platform's IncrementalRunnerApplicabilityChecker: the check of whether a build can run incrementally (a part of the platform's
// incremental build engine, which is not rebuilt here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services
{
  [SolutionComponent]
  public class IncrementalRunnerApplicabilityChecker
  {
  }
}
