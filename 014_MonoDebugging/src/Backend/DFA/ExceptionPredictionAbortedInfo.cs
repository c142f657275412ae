namespace Mono.Debugging.Backend.DFA
{
  /// <summary>A line where the analysis stopped predicting an exception, and why.</summary>
  public record ExceptionPredictionAbortedInfo(int Line, string Reason);
}
