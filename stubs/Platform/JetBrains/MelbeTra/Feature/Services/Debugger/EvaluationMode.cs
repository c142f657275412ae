// Stand-in for the vendor platform's debugger EvaluationMode: why an expression is looked for: a
// hover, an evaluation the user asked for, or the values shown inline.
namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public enum EvaluationMode
  {
    Hover,
    Evaluate,
    InlineValues
  }
}
