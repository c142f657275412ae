// Stand-in for the vendor platform's navigator from a node to its IMultipleEventDeclaration parent, if the parent is one.

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public static class MultipleEventDeclarationNavigator
  {
    public static IMultipleEventDeclaration GetByDeclarator(IEventDeclaration node) => node?.Parent as IMultipleEventDeclaration;
  }
}
