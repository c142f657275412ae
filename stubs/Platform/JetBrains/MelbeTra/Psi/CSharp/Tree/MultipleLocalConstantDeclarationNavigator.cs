// Stand-in for the vendor platform's navigator from a node to its IMultipleLocalConstantDeclaration parent, if the parent is one.

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public static class MultipleLocalConstantDeclarationNavigator
  {
    public static IMultipleLocalConstantDeclaration GetByDeclarator(ILocalConstantDeclaration node) => node?.Parent as IMultipleLocalConstantDeclaration;
  }
}
