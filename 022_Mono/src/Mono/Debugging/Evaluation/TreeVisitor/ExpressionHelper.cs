/*
 * Small syntax tests used while evaluating expressions. They tell whether an expression, once any
 * number of parentheses are stripped, is a lambda.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Mono.Debugging.Evaluation.TreeVisitor
{
  internal static class ExpressionHelper
  {
    /// <summary>A lambda, possibly in parentheses.</summary>
    public static bool IsLambda([CanBeNull] ExpressionSyntax expression) => expression switch
    {
      LambdaExpressionSyntax => true,
      ParenthesizedExpressionSyntax parenthesized => IsLambda(parenthesized.Expression),
      _ => false
    };

    /// <summary>
    /// True if any expression is a lambda. An empty sequence gives false.
    /// </summary>
    public static bool ContainsLambda([NotNull] IEnumerable<ExpressionSyntax> expressions) => expressions.Any(IsLambda);
  }
}
