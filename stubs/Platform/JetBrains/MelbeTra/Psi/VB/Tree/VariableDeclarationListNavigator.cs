// Stand-in for the vendor platform's navigator from a node to its IVariableDeclarationList parent, if the parent is one.

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public static class VariableDeclarationListNavigator
  {
    public static IVariableDeclarationList GetByDeclaration(IVariableDeclaration node) => node?.Parent as IVariableDeclarationList;
  }
}
