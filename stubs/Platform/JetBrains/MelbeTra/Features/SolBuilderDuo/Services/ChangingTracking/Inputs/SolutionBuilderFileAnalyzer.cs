// Stand-in for the vendor platform's SolutionBuilderFileAnalyzer: the analysis of the files that a build reads (a part of the platform's
// incremental build engine, which is not rebuilt here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking.Inputs
{
  [SolutionComponent]
  public class SolutionBuilderFileAnalyzer : ISolutionBuilderFileAnalyzer
  {
  }
}
