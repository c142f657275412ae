// Stand-in for the vendor platform's navigator from an anonymous object initializer to its creation expression (its parent).

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public static class AnonymousObjectCreationExpressionNavigator
  {
    public static IAnonymousObjectCreationExpression GetByAnonymousInitializer(IAnonymousObjectInitializer initializer) =>
      initializer?.Parent is IAnonymousObjectCreationExpression expression && expression.AnonymousInitializer == initializer ? expression : null;
  }
}
