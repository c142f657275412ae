namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterDiagnostic
{
  /// <summary>The statement the analysis predicts to run next.</summary>
  public record DFAPredictedStatementInfo(int StartLine, int StartColumn, int EndLine, int EndColumn);
}
