// Stand-in for the vendor platform's IConditionalTernaryExpression (a node of the code model: no file is parsed here, so no such node is made).

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IConditionalTernaryExpression : ICSharpExpression
  {
    ICSharpExpression ConditionOperand { get; }
    ICSharpExpression ThenResult { get; }
    ICSharpExpression ElseResult { get; }
  }
}
