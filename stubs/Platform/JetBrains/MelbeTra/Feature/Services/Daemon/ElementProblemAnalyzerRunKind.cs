// Stand-in for the vendor platform's ElementProblemAnalyzerRunKind: which run of the element
// problem analyzers a file gets.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum ElementProblemAnalyzerRunKind
  {
    PRIMARY,
    SECONDARY
  }
}
