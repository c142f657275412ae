/*
 * Rewrites switch expressions and loop control flow in a Roslyn syntax tree, wrapping arm results
 * and loop conditions in tracking calls keyed by integer node ids taken from the shared counter
 * myNodeId. Switch-expression and while-loop visits push their id on myCurrentNodes while their
 * children are visited, so nested rewrites can see the enclosing node. Loop visits push their body
 * and id on myCurrentLoopsStatements, and VisitBlock reads the top entry to insert a call before
 * each break or continue that leaves that loop. Inside a region that is not rewritten, a switch
 * expression is only visited, and arms after the one holding the original point may be grayed
 * statically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Diagnostics;
using JetBrains.Util;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

namespace JetBrains.Rider.Backend.Features.Debugger.DFA
{
  public partial class WithTrackerReWriter : CSharpSyntaxRewriter
  {
    public override SyntaxNode VisitSwitchExpression(SwitchExpressionSyntax node)
    {
      // Children are still visited here so the found flag can change. If it turns true during this
      // visit, the arm whose expression holds myOriginalPointLocation is located and every later
      // arm is grayed statically; e.g. with four arms and the point in arm 1, arms 2 and 3 are
      // grayed.
      if (DonTRewRite(node.GetLocation().GetLineSpan()))
      {
        var foundBefore = myNodeOrTokenFound;
        var visited = base.VisitSwitchExpression(node);
        if (!foundBefore && myNodeOrTokenFound)
        {
          for (var i = 0; i < node.Arms.Count; i++)
          {
            if (IsLocationWithin(node.Arms[i].Expression, myOriginalPointLocation))
            {
              for (var j = i + 1; j < node.Arms.Count; j++)
              {
                var considerLocation = node.Arms[j].Expression.GetLocation().GetLineSpan();
                AddStaticGraying(considerLocation.StartLinePosition,
                  considerLocation.EndLinePosition);
              }
            }
          }

        }

        return visited;
      }

      // The id is taken before the children are visited, so nested nodes get larger ids. It stays
      // on myCurrentNodes only while the children are visited.
      var switchExpressionNodeId = myNodeId++;
      myCurrentNodes.Push(switchExpressionNodeId);
      var switchExpressionSyntax = (SwitchExpressionSyntax) base.VisitSwitchExpression(node) ?? throw new NullReferenceException();
      myCurrentNodes.Pop();
      
      // Spans come from the original node's arms, not the rewritten ones, so positions refer to
      // the source text.
      var propagatePatterns = node.Arms.Select(n => n.Expression).ToArray();
      var lastPatternIsDiscardPattern = node.Arms.Last().Pattern is DiscardPatternSyntax;
      
      // With one arm that is not a discard, its expression is wrapped and a `_ => throw` arm is
      // appended. Its exception comes from ThrowSwitchExpressionException, is wrapped in
      // StartWalkingNode and is passed to Gray with the arm's own span, so falling through the
      // only pattern is tracked. A single discard arm is returned as visited.
      if (node.Arms.Count == 1)
      {
        if (!lastPatternIsDiscardPattern)
        {
          var startWalking = StartWalkingNode(switchExpressionNodeId, switchExpressionSyntax.Arms.Single().Expression);
          var singleArm = node.Arms.Single();
          var l = singleArm.Expression.GetLocation().GetLineSpan();
          var switchException = Assertion.NotNull(
            ThrowSwitchExpressionException(switchExpressionNodeId, l.StartLinePosition.Line, l.EndLinePosition.Line, l.StartLinePosition.Character, l.EndLinePosition.Character, l),
            "ThrowSwitchExpressionException(switchExpressionNodeId, l.StartLinePosition.Line, l.EndLinePosition.Line, l.StartLinePosition.Character, l.EndLinePosition.Character, l)");
          var walkingException = StartWalkingNode(switchExpressionNodeId, switchException);
          var graySwitchExpressionStartWalkingNode = Gray(switchExpressionNodeId,
            new[] {l.StartLinePosition.Line}, new[] {l.EndLinePosition.Line},
            new[] {l.StartLinePosition.Character}, new[] {l.EndLinePosition.Character}, walkingException, l);
          
          // The throw keyword gets a trailing space so the generated text reads `throw expr`
          // rather than `throwexpr`.
          var throwExpression = SyntaxFactory
          .ThrowExpression(Assertion.NotNull(graySwitchExpressionStartWalkingNode,
              "Gray(switchExpressionNodeId, new[] { l.StartLinePosition.Line }, new[] { l.EndLinePosition.Line }, new[] { l.StartLinePosition.Character }, new[] { l.EndLinePosition.Character }, startWalking, l)"))
          .WithThrowKeyword(
              SyntaxFactory.Token(default, SyntaxKind.ThrowKeyword,
                  SyntaxFactory.TriviaList(SyntaxFactory.Space)));
          var newArm = SyntaxFactory.SwitchExpressionArm(SyntaxFactory.DiscardPattern(), throwExpression);
          return switchExpressionSyntax
            .WithArms(new SeparatedSyntaxList<SwitchExpressionArmSyntax>().Add(singleArm.WithExpression(startWalking)).Add(newArm));
        }
            
        return switchExpressionSyntax;
      }
        
      var newArms = new List<SwitchExpressionArmSyntax>();
      for (var i = 0; i < switchExpressionSyntax.Arms.Count; i++)
      {
        // Collects the expressions of every other arm; e.g. with arms 0, 1 and 2 and i = 1 it
        // holds arms 0 and 2. ToArray runs the filter at once, while i still has this iteration's
        // value.
        var preCondition = propagatePatterns.Where((_, index) => i != index).ToArray();
        var expression = switchExpressionSyntax.Arms[i].Expression;
        // For a throw arm only the thrown value is wrapped and passed to Gray. This keeps the
        // throw keyword outermost, so the arm is still a throw expression.
        if (expression is ThrowExpressionSyntax throwExpressionSyntax)
        {
          var wrappingStartWalkingNode = WrappingStartWalkingNode2(switchExpressionNodeId, throwExpressionSyntax.Expression);
          var gray = Gray(switchExpressionNodeId,
            preCondition.Select(a => a.GetLocation().GetLineSpan().StartLinePosition.Line).ToArray(),
            preCondition.Select(a => a.GetLocation().GetLineSpan().EndLinePosition.Line).ToArray(),
            preCondition.Select(a => a.GetLocation().GetLineSpan().StartLinePosition.Character).ToArray(),
            preCondition.Select(a => a.GetLocation().GetLineSpan().EndLinePosition.Character).ToArray(),
            wrappingStartWalkingNode, node.Arms[i].Expression.GetLocation().GetLineSpan());
          var withExpression = throwExpressionSyntax.WithExpression(Assertion.NotNull(gray, "Checked that we should add anotations here"));
          newArms.Add(switchExpressionSyntax.Arms[i].WithExpression(withExpression));
          continue;
        }
        
        // An ordinary arm has its whole expression wrapped and passed to Gray with the other arms'
        // spans and this arm's own span.
        var graySwitchExpressionStartWalkingNode = WrappingStartWalkingNode2(switchExpressionNodeId, expression);
        var addAnnotations = Gray(switchExpressionNodeId,
          preCondition.Select(a => a.GetLocation().GetLineSpan().StartLinePosition.Line).ToArray(),
          preCondition.Select(a => a.GetLocation().GetLineSpan().EndLinePosition.Line).ToArray(),
          preCondition.Select(a => a.GetLocation().GetLineSpan().StartLinePosition.Character).ToArray(),
          preCondition.Select(a => a.GetLocation().GetLineSpan().EndLinePosition.Character).ToArray(),
          graySwitchExpressionStartWalkingNode, node.Arms[i].Expression.GetLocation().GetLineSpan());

        newArms.Add(switchExpressionSyntax.Arms[i].WithExpression(Assertion.NotNull(addAnnotations, "Checked that we should add anotations here")));
      }

      // Without a trailing discard, a `_ => throw` arm is added after all existing arms. It passes
      // every arm's span and the whole switch's span to Gray.
      if (!lastPatternIsDiscardPattern)
      {
        var throwException = ThrowSwitchExpressionException(switchExpressionNodeId,
          propagatePatterns.Select(a => a.GetLocation().GetLineSpan().StartLinePosition.Line).ToArray(),
          propagatePatterns.Select(a => a.GetLocation().GetLineSpan().EndLinePosition.Line).ToArray(),
          propagatePatterns.Select(a => a.GetLocation().GetLineSpan().StartLinePosition.Character).ToArray(),
          propagatePatterns.Select(a => a.GetLocation().GetLineSpan().EndLinePosition.Character).ToArray(),
          node.GetLocation().GetLineSpan());

        var innerExpression = StartWalkingNode(switchExpressionNodeId, throwException);
        var grayOut = Gray(switchExpressionNodeId,
          propagatePatterns.Select(a => a.GetLocation().GetLineSpan().StartLinePosition.Line).ToArray(),
          propagatePatterns.Select(a => a.GetLocation().GetLineSpan().EndLinePosition.Line).ToArray(),
          propagatePatterns.Select(a => a.GetLocation().GetLineSpan().StartLinePosition.Character).ToArray(),
          propagatePatterns.Select(a => a.GetLocation().GetLineSpan().EndLinePosition.Character).ToArray(),
          innerExpression, node.GetLocation().GetLineSpan());
        var newArm = SyntaxFactory
        .SwitchExpressionArm(SyntaxFactory.DiscardPattern(),
          SyntaxFactory
            .ThrowExpression(Assertion.NotNull(grayOut, "grayOut")).WithThrowKeyword(
              SyntaxFactory.Token(default, SyntaxKind.ThrowKeyword,
                SyntaxFactory.TriviaList(SyntaxFactory.Space))));
        newArms.Add(newArm);
      }

      return switchExpressionSyntax.WithArms(new SeparatedSyntaxList<SwitchExpressionArmSyntax>().AddRange(newArms));
    }


    /// <summary>
    /// Walks up the ancestors to find which construct a break belongs to. The nearest while, for,
    /// foreach or do loop gives false, and the nearest switch statement gives true. If neither is
    /// found up to the root, it throws.
    /// </summary>
    private static bool IsBreakForSwitchStatement(StatementSyntax node)
    {
      for (var current = node.Parent; current != null; current = current.Parent)
      {
        if (current is WhileStatementSyntax || current is ForStatementSyntax || current is ForEachStatementSyntax ||
            current is DoStatementSyntax)
        {
          return false;
        }
        
        if (current is SwitchStatementSyntax)
        {
          return true;
        }
      }
      
      throw new InvalidOperationException("Should be unreachable");
    }

    /// <summary>
    /// Returns true, with a statement in result, when a break or continue leaves the innermost
    /// tracked loop and that loop's body is a block. The statement calls GrayRestOfLoop with the
    /// span from the statement's start to the block's end. It returns false with result null for a
    /// break that belongs to a switch statement, a body that is not a block, an empty loop stack or
    /// a null GrayRestOfLoop result.
    /// </summary>
    private bool HandleContinueBreakInLoopIfNeeded(int nodeId, StatementSyntax rewritten, StatementSyntax original, out StatementSyntax result)
    {
      result = null;
      bool isBreakStatement = rewritten is BreakStatementSyntax;

      // The statement kind is read from the rewritten statement, but the parent walk uses the
      // original node, which sits in the source tree.
      if (isBreakStatement && IsBreakForSwitchStatement(original))
      {
        return false;
      }

      if (rewritten is ContinueStatementSyntax || isBreakStatement)
      {
        // Only the top entry is read, so the innermost loop pushed by the visits below counts. The
        // pattern matches only when that loop's body is a BlockSyntax.
        if (CollectionUtil.TryPeek(myCurrentLoopsStatements) is (BlockSyntax block, var id))
        {
#pragma warning disable CS0618

          var blockLocation = block.GetLocation();
          var exprSpan = original.GetLocation().GetLineSpan();
          // CS0618, the warning for using an obsolete member, is suppressed around this call.
          // Lines span from the statement's start line to the block's last line, and characters
          // from the statement's end to the block's end.
          var grayRestOfLoop =
            GrayRestOfLoop(nodeId, id, exprSpan.StartLinePosition.Line, blockLocation.GetLineSpan().EndLinePosition.Line,
              exprSpan.EndLinePosition.Character, blockLocation.GetLineSpan().EndLinePosition.Character,
              blockLocation.GetLineSpan());
#pragma warning restore CS0618

          if (grayRestOfLoop == null)
          {
            return false;
          }

          result = SyntaxFactory.ExpressionStatement(grayRestOfLoop);
          return true;
        }
      }

      return false;
    }

    public override SyntaxNode VisitBlock(BlockSyntax node)
    {
      // CountOfStatementsAbove runs on the original block before its children are rewritten.
      CountOfStatementsAbove(node);

      var visited = (BlockSyntax) base.VisitBlock(node) ?? throw new NullReferenceException("VisitBlock");
      var newStatements = new List<StatementSyntax>();
      // Rewritten statements are paired with the original block's statements by index, which
      // assumes visiting the children kept their count and order.
      for (var i = 0; i < visited.Statements.Count; i++)
      {
        var rewritten = visited.Statements[i];
        // The node id passed here is -1. The generated statement is added before the break or
        // continue, so it runs before control leaves the loop body.
        if (HandleContinueBreakInLoopIfNeeded(-1, rewritten, node.Statements[i], out var statementSyntax))
        {
          newStatements.Add(statementSyntax);
        }
        
        newStatements.Add(rewritten);
      }

      return visited.WithStatements(new SyntaxList<StatementSyntax>(newStatements));
    }

    public override SyntaxNode VisitDoStatement(DoStatementSyntax node)
    {
      // Do-while, like foreach, only registers its body with a fresh id on the loop stack. Unlike
      // the while visit, it does not push myCurrentNodes or wrap its condition.
      myCurrentLoopsStatements.Push((node.Statement, myNodeId++));
      var visitDoStatement = base.VisitDoStatement(node);
      myCurrentLoopsStatements.Pop();
      return visitDoStatement;
    }

    public override SyntaxNode VisitWhileStatement(WhileStatementSyntax node)
    {
      // The try/finally keeps both stacks balanced even if visiting the children throws.
      try
      {
        var whileLoopNodeId = myNodeId++;
        myCurrentNodes.Push(whileLoopNodeId);
        // The same id is used for the loop node and its stack entry, so GrayRestOfLoop calls for a
        // break or continue inside this loop receive this loop's id.
        myCurrentLoopsStatements.Push((node.Statement, whileLoopNodeId));
        var whileStatementSyntax =
          Assertion.NotNull((WhileStatementSyntax) base.VisitWhileStatement(node),
            "(WhileStatementSyntax)base.VisitWhileStatement(node)");
        // The condition is taken from the rewritten statement, so rewrites inside it are kept, and
        // it is wrapped together with the span of the original body.
        var condition = WrapLoopCondition(whileLoopNodeId, whileStatementSyntax.Condition,
          node.Statement.GetLocation().GetLineSpan());
        return whileStatementSyntax.WithCondition(condition);
      }
      finally
      {
        myCurrentLoopsStatements.Pop();
        myCurrentNodes.Pop();
      }
    }

    public override SyntaxNode VisitForEachStatement(ForEachStatementSyntax node)
    {
      myCurrentLoopsStatements.Push((node.Statement, myNodeId++));
      var visitForEachStatement = base.VisitForEachStatement(node);
      // The entry is popped once the loop has been visited, so a break or continue in code after
      // the loop does not see it.
      myCurrentLoopsStatements.Pop();
      return visitForEachStatement;
    }
  }
}
