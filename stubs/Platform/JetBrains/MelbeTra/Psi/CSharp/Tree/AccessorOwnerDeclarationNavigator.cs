// Stand-in for the vendor platform's navigator from a node to its IAccessorOwnerDeclaration parent, if the parent is one.

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public static class AccessorOwnerDeclarationNavigator
  {
    public static IAccessorOwnerDeclaration GetByAccessorDeclaration(IAccessorDeclaration node) => node?.Parent as IAccessorOwnerDeclaration;
  }
}
