using JetBrains.Annotations;
using Mono.Debugging.Client;

namespace Mono.Debugging.Backend.DFA
{
  /// <summary>What the session's data-flow tracking found at a place of the source.</summary>
  public interface IDFAManager
  {
    /// <summary>The tracker's results for the statement at the location; null when it tracked none there.</summary>
    [CanBeNull]
    IDFATrackerResults GetDFATrackerResults([NotNull] SourceLocation location);
  }
}
