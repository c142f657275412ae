// Stand-in for the vendor platform's navigator from an array initializer to its array creation expression (its parent).

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public static class ArrayCreationExpressionNavigator
  {
    public static IArrayCreationExpression GetByArrayInitializer(IArrayInitializer initializer) =>
      initializer?.Parent is IArrayCreationExpression expression && expression.ArrayInitializer == initializer ? expression : null;
  }
}
