// Stand-in for the vendor platform's helper of C# declarations: a declaration's own C# documentation
// comment, null where it has none.
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Impl
{
  public static class CSharpDocCommentBlockEx
  {
    public static ICSharpDocCommentBlock GetDocCommentBlock(this ICSharpDeclaration declaration) =>
      (declaration as IDocCommentBlockOwner)?.DocCommentBlock as ICSharpDocCommentBlock;
  }
}
