// Stand-in for the vendor platform's IComment: a comment of a file (no file is parsed here, so no such node is made).

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IComment : ITreeNode
  {
    string CommentText { get; }
  }
}
