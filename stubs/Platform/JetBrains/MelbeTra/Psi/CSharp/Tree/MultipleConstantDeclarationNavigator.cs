// Stand-in for the vendor platform's navigator from a node to its IMultipleConstantDeclaration parent, if the parent is one.

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public static class MultipleConstantDeclarationNavigator
  {
    public static IMultipleConstantDeclaration GetByDeclarator(IConstantDeclaration node) => node?.Parent as IMultipleConstantDeclaration;
  }
}
