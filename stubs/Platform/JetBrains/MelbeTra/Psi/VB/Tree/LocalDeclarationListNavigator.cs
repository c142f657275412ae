// Stand-in for the vendor platform's navigator from a node to its ILocalDeclarationList parent, if the parent is one.

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public static class LocalDeclarationListNavigator
  {
    public static ILocalDeclarationList GetByDeclaration(ILocalVariableDeclaration node) => node?.Parent as ILocalDeclarationList;
  }
}
