// Stand-in for the vendor platform's RoslynStaticSeverityGroups: the groups of the highlightings of
// the analyzer worker's diagnostics.
namespace JetBrains.Roslyn.Host.Integration.Analyzers.Daemon
{
  public static class RoslynStaticSeverityGroups
  {
    public sealed class RoslynAnalyzers
    {
    }
  }
}
