// Stand-in for the vendor platform's helpers of expressions: the name of the member that a lambda
// reads from its parameter.
using System.Linq.Expressions;

namespace JetBrains.Reflection
{
  public static class ExpressionUtil
  {
    public static string GetInstanceMemberName(this LambdaExpression expression)
    {
      var body = expression.Body is UnaryExpression { NodeType: ExpressionType.Convert } conversion ? conversion.Operand : expression.Body;
      return ((MemberExpression)body).Member.Name;
    }
  }
}
