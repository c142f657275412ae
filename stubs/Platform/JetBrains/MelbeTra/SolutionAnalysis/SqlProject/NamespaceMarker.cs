// The vendor platform's namespace of the solution analysis of SQL projects, which files import
// without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.SolutionAnalysis.SqlProject
{
  internal static class NamespaceMarker
  {
  }
}
