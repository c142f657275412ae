// Stand-in for the vendor platform's helper of declarations: the node of a declaration's documentation
// comment, its own or that of the declaration of several that holds it; null where there is none.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.ExtensionsAPI
{
  public static class DocCommentBlockNodeEx
  {
    public static ITreeNode GetDocCommentBlockNode(this IDeclaration declaration) =>
      (declaration as IDocCommentBlockOwner)?.DocCommentBlock ??
      ((declaration as IMultipleDeclarationMember)?.MultipleDeclaration as IDocCommentBlockOwner)?.DocCommentBlock;
  }
}
