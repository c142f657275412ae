// Stand-in for the vendor platform's CodeRange: code of a tree from a first token to a last.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  public class CodeRange
  {
    public CodeRange(ITreeNode start, ITreeNode end)
    {
      Start = start;
      End = end;
    }

    /// <summary>The code of the one node.</summary>
    public static CodeRange CreateSingle(ITreeNode node) => new CodeRange(node, node);

    public ITreeNode Start { get; }
    public ITreeNode End { get; }
  }
}
