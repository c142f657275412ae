using System.Collections.Generic;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterDiagnostic;

namespace Mono.Debugging.Backend.DFA
{
  /// <summary>
  /// What a data-flow analysis found for the code around the current statement: spans to grey
  /// out, hints, predicted statements, where exception prediction stopped, the progress points and
  /// the static information it worked from.
  /// </summary>
  public class DFAResult
  {
    public DFAResult(IReadOnlyCollection<DFAGraySpanInfo> graySpans, IReadOnlyCollection<DFAHintInfo> hints,
      IReadOnlyCollection<DFAPredictedStatementInfo> predictedStatements,
      IReadOnlyCollection<ExceptionPredictionAbortedInfo> exceptionPredictionAborted,
      IReadOnlyCollection<DFAProgressInfo> progress, object staticInformation)
    {
      GraySpans = graySpans;
      Hints = hints;
      PredictedStatements = predictedStatements;
      ExceptionPredictionAborted = exceptionPredictionAborted;
      Progress = progress;
      StaticInformation = staticInformation;
    }

    public IReadOnlyCollection<DFAGraySpanInfo> GraySpans { get; }
    public IReadOnlyCollection<DFAHintInfo> Hints { get; }
    public IReadOnlyCollection<DFAPredictedStatementInfo> PredictedStatements { get; }
    public IReadOnlyCollection<ExceptionPredictionAbortedInfo> ExceptionPredictionAborted { get; }
    public IReadOnlyCollection<DFAProgressInfo> Progress { get; }
    public object StaticInformation { get; }
  }
}
