namespace JetBrains.Rider.Backend.Features.Debugger.DFA
{
  /// <summary>
  /// The tracker that the rewritten code calls as <c>___GeneratedEvaluationAssembly___Tracker</c>: the
  /// rewriter names its methods by their names.
  /// </summary>
  public interface ITracker
  {
    /// <summary>
    /// Greys out the given spans when the value is not null, and gives the value back.
    /// </summary>
    object GrayOutIfNotNull(int[] nodeIds, int startLine, int startColumn, int endLine, int endColumn, object value);
  }
}
