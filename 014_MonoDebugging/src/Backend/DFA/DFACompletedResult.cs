/*
 * Wraps a final DFA completion status in a DFAResult with no gray spans, hints, predicted
 * statements, aborted exception predictions or progress entries, so the status is its only
 * payload.
 */
namespace Mono.Debugging.Backend.DFA
{
  public class DFACompletedResult : DFAResult
  {
    public DFACompletionStatus CompletionStatus { get; }

    /// <summary>
    /// Private, so Create is the only way to build one; the base gets empty arrays and a null last
    /// argument.
    /// </summary>
    private DFACompletedResult(DFACompletionStatus completionStatus) 
    :
      base(System.Array.Empty<Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterDiagnostic.DFAGraySpanInfo>(),
      System.Array.Empty<Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterDiagnostic.DFAHintInfo>(),
      System.Array.Empty<Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterDiagnostic.DFAPredictedStatementInfo>(),
      System.Array.Empty<ExceptionPredictionAbortedInfo>(),
      System.Array.Empty<DFAProgressInfo>(),
      null)
    {
      CompletionStatus = completionStatus;
    }

    public static DFACompletedResult Create(DFACompletionStatus completionStatus)
    {
      return new DFACompletedResult(completionStatus);
    }
  }
}
