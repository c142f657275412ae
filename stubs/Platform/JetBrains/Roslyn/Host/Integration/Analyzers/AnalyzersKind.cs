// Stand-in for the vendor platform's AnalyzersKind: which of the worker's analyzers a code
// analysis runs.
namespace JetBrains.Roslyn.Host.Integration.Analyzers
{
  public enum AnalyzersKind
  {
    RoslynAnalyzers,
    RudeEdits
  }
}
