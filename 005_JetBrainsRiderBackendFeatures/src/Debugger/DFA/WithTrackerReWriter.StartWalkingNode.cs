/*
 * Generates Roslyn syntax that inserts calls to
 * ___GeneratedEvaluationAssembly___Tracker.StartWalkingNode into rewritten C# code, each call
 * carrying a node id as an int literal. The variants emit the call alone, the call with an
 * existing expression as its second argument, or the call joined to an expression with &&.
 * Whenever an existing expression is embedded, it first passes through TryClearAnnotate, and the
 * flag from that call is handed to AnnotateIfNeeded for the new outer node. CreateArray separately
 * turns an int array into an implicit array literal.
 */
using System.Collections.Generic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using JetBrains.Rider.Model.DebuggerWorker;

namespace JetBrains.Rider.Backend.Features.Debugger.DFA
{
  public partial class WithTrackerReWriter : CSharpSyntaxRewriter
  {
    

    //"___GeneratedEvaluationAssembly___Tracker.StartWalkingNode(2, _field)"
    private InvocationExpressionSyntax WrappingStartWalkingNode2(int nodeId, ExpressionSyntax expressionSyntax)
    {
      var bool1 = false;
      // For nodeId 2 and expression _field, this builds
      // ___GeneratedEvaluationAssembly___Tracker.StartWalkingNode(2, _field), the same shape as
      // the two-argument StartWalkingNode overload.
      var smth = SyntaxFactory.InvocationExpression(
        SyntaxFactory.MemberAccessExpression(
            SyntaxKind.SimpleMemberAccessExpression,
            SyntaxFactory.IdentifierName("___GeneratedEvaluationAssembly___Tracker"),
            SyntaxFactory.Token(SyntaxKind.DotToken),
            SyntaxFactory.IdentifierName("StartWalkingNode")))
        .WithArgumentList(
          SyntaxFactory.ArgumentList(
            SyntaxFactory.SeparatedList<ArgumentSyntax>(
              new SyntaxNodeOrToken[]
              {
                SyntaxFactory.Argument(
                  SyntaxFactory.LiteralExpression(
                    SyntaxKind.NumericLiteralExpression,
                    SyntaxFactory.Literal(nodeId))),
                SyntaxFactory.Token(SyntaxKind.CommaToken),
                SyntaxFactory.Argument(TryClearAnnotate(expressionSyntax, out bool1))
              })));
      // The flag that TryClearAnnotate set for the inner expression decides whether
      // AnnotateIfNeeded marks the whole invocation.
      return AnnotateIfNeeded(smth, bool1);
    }
    
    //"___GeneratedEvaluationAssembly___Tracker.StartWalkingNode(2)"
    private InvocationExpressionSyntax StartWalkingNode(int nodeId) => SyntaxFactory.InvocationExpression(
      SyntaxFactory.MemberAccessExpression(
          SyntaxKind.SimpleMemberAccessExpression,
          SyntaxFactory.IdentifierName("___GeneratedEvaluationAssembly___Tracker"),
          SyntaxFactory.Token(SyntaxKind.DotToken),
          SyntaxFactory.IdentifierName("StartWalkingNode")))
      .WithArgumentList(
        SyntaxFactory.ArgumentList(
          SyntaxFactory.SeparatedList<ArgumentSyntax>(
            new SyntaxNodeOrToken[]{
              SyntaxFactory.Argument(
                SyntaxFactory.LiteralExpression(
                  SyntaxKind.NumericLiteralExpression,
                  SyntaxFactory.Literal(nodeId)))
            })));

    private InvocationExpressionSyntax StartWalkingNode(int nodeId, ExpressionSyntax syntax)
    {
      bool b;
      var smth = SyntaxFactory.InvocationExpression(
          SyntaxFactory.MemberAccessExpression(
            kind: SyntaxKind.SimpleMemberAccessExpression,
            SyntaxFactory.IdentifierName("___GeneratedEvaluationAssembly___Tracker"),
            SyntaxFactory.Token(kind: SyntaxKind.DotToken),
            name: SyntaxFactory.IdentifierName("StartWalkingNode")))
        .WithArgumentList(
          SyntaxFactory.ArgumentList(
            SyntaxFactory.SeparatedList<ArgumentSyntax>(
              new SyntaxNodeOrToken[]
              {
                SyntaxFactory.Argument(expression: SyntaxFactory.LiteralExpression(
                  kind: SyntaxKind.NumericLiteralExpression,
                  SyntaxFactory.Literal(nodeId))),
                SyntaxFactory.Token(kind: SyntaxKind.CommaToken),
                SyntaxFactory.Argument(TryClearAnnotate(syntax, out b))
              })));
      return AnnotateIfNeeded(smth, b);
    }
    
    private ExpressionSyntax PrefixWithStartWalkingNode(int nodeId, ExpressionSyntax expressionSyntax)
    {
      var b = false;
      // For nodeId 7 and a || b, this yields
      // (___GeneratedEvaluationAssembly___Tracker.StartWalkingNode(7) && (a || b)). The inner
      // parentheses keep the original grouping, because && binds tighter than ||. C#
      // short-circuiting evaluates the expression only after the call, and only when the call is
      // true.
      var s = SyntaxFactory.ParenthesizedExpression(
        SyntaxFactory.BinaryExpression(
          SyntaxKind.LogicalAndExpression, 
          StartWalkingNode(nodeId),
          SyntaxFactory.ParenthesizedExpression(
            TryClearAnnotate(expressionSyntax, out b))));
      return AnnotateIfNeeded(s, b);
    }

    private static ExpressionSyntax CreateArray(int[] values)
    {
      var elements = new List<SyntaxNodeOrToken>();
      foreach (var value in values)
      {
	      elements.Add(SyntaxFactory.LiteralExpression(
          SyntaxKind.NumericLiteralExpression,
          SyntaxFactory.Literal(value)));
        // Every value, the last one included, is followed by a comma, so {3, 5} becomes new[] { 3,
        // 5, }, and array initializers accept that trailing comma.
        elements.Add(SyntaxFactory.Token(SyntaxKind.CommaToken));
      }
      return SyntaxFactory
        .ImplicitArrayCreationExpression(SyntaxFactory
          .InitializerExpression(SyntaxKind.ArrayInitializerExpression, SyntaxFactory.SeparatedList<ExpressionSyntax>(elements)));
    }
  }
}
