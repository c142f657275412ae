// Stand-in for the vendor platform's NodeState: how far a name of a stack trace resolved.
namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes.Resolve
{
  public enum NodeState
  {
    Unresolved,
    /// <summary>The code holds the element with that name and signature.</summary>
    ResolvedActual,
    /// <summary>Only the element that contains it was found.</summary>
    ResolvedPart
  }
}
