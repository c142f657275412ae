// Stand-in for the vendor platform's RdAnalyzerReference: an analyzer assembly that a project
// references, as the analyzer worker names it.
namespace JetBrains.Roslyn.Host.Models
{
  public sealed class RdAnalyzerReference
  {
    public RdAnalyzerReference(string path) { Path = path; }

    public string Path { get; }
  }
}
