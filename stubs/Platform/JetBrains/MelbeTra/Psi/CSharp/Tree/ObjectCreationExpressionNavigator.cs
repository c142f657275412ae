// Stand-in for the vendor platform's navigator from an initializer to its object creation expression (its parent).

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public static class ObjectCreationExpressionNavigator
  {
    public static IObjectCreationExpression GetByInitializer(ICreationExpressionInitializer initializer) =>
      initializer?.Parent is IObjectCreationExpression expression && expression.Initializer == initializer ? expression : null;
  }
}
