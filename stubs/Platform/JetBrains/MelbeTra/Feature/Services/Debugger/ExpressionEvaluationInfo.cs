// Stand-in for the vendor platform's ExpressionEvaluationInfo: an expression found to evaluate: its
// node, the text to evaluate and the text to show.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public sealed class ExpressionEvaluationInfo
  {
    public ExpressionEvaluationInfo(ITreeNode range, string actualExpression, string displayText)
    {
      Range = range;
      ActualExpression = actualExpression;
      DisplayText = displayText;
    }

    public ITreeNode Range { get; }
    public string ActualExpression { get; }
    public string DisplayText { get; }
  }
}
