// Stand-in for the vendor platform's CSharpMatchingBraceHintCreatorBase: the hint of a C# brace
// whose start is out of sight: a result for each construct that the brace closes, from the brace's
// parent outwards to the first that gives a valid result, the results merged in that order.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Daemon.CSharp.ContextHighlighters
{
  public abstract class CSharpMatchingBraceHintCreatorBase<TResult, TState>
  {
    protected abstract TResult CreateHint(TState state, ITreeNode construct, ITreeNode stopperNode, bool addStopperStyle);
    protected abstract TResult MergeIntermediateResults(TResult first, TResult second);
    protected abstract bool IsValid(TResult result);

    protected TResult GetHint(TState state, ITreeNode lBraceNode)
    {
      var result = default(TResult);
      var first = true;
      for (var construct = lBraceNode?.Parent; construct != null && construct is not IFile; construct = construct.Parent)
      {
        var hint = CreateHint(state, construct, lBraceNode, false);
        result = first ? hint : MergeIntermediateResults(result, hint);
        first = false;
        if (IsValid(result)) return result;
      }
      return result;
    }
  }
}
