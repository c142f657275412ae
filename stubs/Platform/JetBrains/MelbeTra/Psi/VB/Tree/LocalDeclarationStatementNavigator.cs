// Stand-in for the vendor platform's navigator from a node to its ILocalDeclarationStatement parent, if the parent is one.

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public static class LocalDeclarationStatementNavigator
  {
    public static ILocalDeclarationStatement GetByDeclarationList(ILocalDeclarationList node) => node?.Parent as ILocalDeclarationStatement;
  }
}
