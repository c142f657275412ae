// Stand-in for the vendor platform's navigator from an identifier to the TypeScript reference name it names (its parent).

namespace JetBrains.MelbeTra.Psi.JavaScript.Tree.TypeScript
{
  public static class TsReferenceNameNavigator
  {
    public static ITsReferenceName GetByNameIdentifier(ITsIdentifierExpression identifier) => identifier?.Parent as ITsReferenceName;
  }
}
