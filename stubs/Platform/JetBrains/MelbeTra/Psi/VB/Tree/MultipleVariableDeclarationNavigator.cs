// Stand-in for the vendor platform's navigator from a node to its IMultipleVariableDeclaration parent, if the parent is one.

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public static class MultipleVariableDeclarationNavigator
  {
    public static IMultipleVariableDeclaration GetByDeclarationList(IVariableDeclarationList node) => node?.Parent as IMultipleVariableDeclaration;
  }
}
