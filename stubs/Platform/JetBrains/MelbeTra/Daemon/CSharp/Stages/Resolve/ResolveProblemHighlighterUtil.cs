// Stand-in for the vendor platform's ResolveProblemHighlighterUtil: the rules of the C# resolve
// problems' highlightings.
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Daemon.CSharp.Stages.Resolve
{
  public static class ResolveProblemHighlighterUtil
  {
    public static bool IsQualifierResolved(IQualifier qualifier) => qualifier.Resolved;
  }
}
