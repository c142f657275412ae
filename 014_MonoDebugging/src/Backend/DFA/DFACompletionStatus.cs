namespace Mono.Debugging.Backend.DFA
{
  /// <summary>How a data-flow analysis run ended.</summary>
  public enum DFACompletionStatus
  {
    Success,
    IncompatibleSolutionPdb,
    ExpressionNodeNotFound,
    EmitFailed
  }
}
