namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterDiagnostic
{
  /// <summary>A source span that the analysis found will not run, to be shown greyed out.</summary>
  public record DFAGraySpanInfo(int StartLine, int StartColumn, int EndLine, int EndColumn);
}
