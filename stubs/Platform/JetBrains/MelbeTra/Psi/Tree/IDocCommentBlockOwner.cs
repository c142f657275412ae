// Stand-in for the vendor platform's IDocCommentBlockOwner: a declaration that can have a documentation comment.

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IDocCommentBlockOwner : ITreeNode
  {
    IDocCommentBlock DocCommentBlock { get; }
    void SetDocCommentBlock(IDocCommentBlock block);
  }
}
