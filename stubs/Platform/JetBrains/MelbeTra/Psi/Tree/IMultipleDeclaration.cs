// Stand-in for the vendor platform's IMultipleDeclaration (a node of the code model: no file is parsed here, so no such node is made): a declaration of several declarators, which holds their documentation comment.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IMultipleDeclaration : ITreeNode
  {
    IList<IMultipleDeclarationMember> Declarators { get; }
    IEnumerable<IMultipleDeclarationMember> DeclaratorsEnumerable => Declarators;
    void SetDocCommentBlockNode(ITreeNode docCommentBlock);
  }
}
