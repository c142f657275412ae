namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterDiagnostic
{
  /// <summary>A value the analysis predicts at a source position, shown as an inline hint.</summary>
  public record DFAHintInfo(int Line, int Column, string Text);
}
