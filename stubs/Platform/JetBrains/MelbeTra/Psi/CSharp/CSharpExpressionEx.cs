// Stand-in for the vendor platform's helpers of C# expressions: their types (the stand-in code model
// infers none), how they are accessed and the expression that contains them.
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp
{
  public static class CSharpExpressionEx
  {
    public static IType Type(this ICSharpExpression expression) => null;

    public static IExpressionType GetExpressionType(this ICSharpExpression expression) => null;

    /// <summary>Written where it is the destination of an assignment, read and written by ++ and --, read elsewhere.</summary>
    public static ExpressionAccessType GetAccessType(this IExpression expression) => expression.Parent switch
    {
      IAssignmentExpression assignment when assignment.Dest == expression => ExpressionAccessType.Write,
      IPrefixOperatorExpression or IPostfixOperatorExpression => ExpressionAccessType.ReadWrite,
      _ => ExpressionAccessType.Read
    };

    /// <summary>The nearest expression above the expression (arguments and other nodes between skipped), or null.</summary>
    public static ICSharpExpression GetContainingExpression(this ICSharpExpression expression) =>
      expression.GetContainingNode<ICSharpExpression>();

    /// <summary>Whether the invocation is nameof(...): a call of the name nameof that resolves to no method.</summary>
    public static bool IsNameofOperator(this IInvocationExpression invocation) =>
      invocation.InvokedExpression?.GetText() == "nameof" && invocation.Reference?.Resolve().DeclaredElement == null;
  }
}
