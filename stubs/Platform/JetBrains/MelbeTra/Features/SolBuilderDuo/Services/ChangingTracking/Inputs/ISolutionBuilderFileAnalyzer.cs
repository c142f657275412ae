// Stand-in for the vendor platform's ISolutionBuilderFileAnalyzer: the analysis of the files that a build reads (a part of the platform's
// incremental build engine, which is not rebuilt here).
namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking.Inputs
{
  public interface ISolutionBuilderFileAnalyzer
  {
  }
}
