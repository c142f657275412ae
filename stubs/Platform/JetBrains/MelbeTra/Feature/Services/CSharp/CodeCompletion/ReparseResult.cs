// Stand-in for the vendor platform's ReparseResult: the node that a text parsed in a reparse
// context gives.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.CodeCompletion
{
  public class ReparseResult
  {
    public ReparseResult(ITreeNode newNode) { NewNode = newNode; }

    public ITreeNode NewNode { get; }
  }
}
