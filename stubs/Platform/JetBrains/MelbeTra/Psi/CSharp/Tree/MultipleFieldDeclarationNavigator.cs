// Stand-in for the vendor platform's navigator from a node to its IMultipleFieldDeclaration parent, if the parent is one.

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public static class MultipleFieldDeclarationNavigator
  {
    public static IMultipleFieldDeclaration GetByDeclarator(IFieldDeclaration node) => node?.Parent as IMultipleFieldDeclaration;
  }
}
