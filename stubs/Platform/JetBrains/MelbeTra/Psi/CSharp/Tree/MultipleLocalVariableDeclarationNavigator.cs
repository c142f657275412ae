// Stand-in for the vendor platform's navigator from a node to its IMultipleLocalVariableDeclaration parent, if the parent is one.

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public static class MultipleLocalVariableDeclarationNavigator
  {
    public static IMultipleLocalVariableDeclaration GetByDeclarator(ILocalVariableDeclaration node) => node?.Parent as IMultipleLocalVariableDeclaration;
  }
}
