/*
 * Instruments a C# syntax tree for tracking by rewriting logical, null-coalescing and conditional
 * expressions into tracker calls that carry integer node ids, while marking the single token found
 * at a given line and column. The static Visit method runs one rewriter over the root, then
 * returns the rewritten tree, the next free id, the ids that were open around the marked token,
 * and a list of gray-span locations. Ids come from one counter. Nested logical operators reuse the
 * id of their outermost operator, while each conditional expression takes its own. A stack of open
 * ids is pushed before child nodes are visited and popped after, so the token snapshot reflects
 * the enclosing expressions.
 */
using System;
using System.Collections.Generic;
using JetBrains.Diagnostics;
using JetBrains.Rider.Model.DebuggerWorker;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

namespace JetBrains.Rider.Backend.Features.Debugger.DFA
{
  public partial class WithTrackerReWriter : CSharpSyntaxRewriter
  {
    /// <summary>
    /// Zero-based line, as Roslyn line spans report it, of the token to mark; compared with both
    /// the start and the end of each token span.
    /// </summary>
    private readonly int myExecLine;
    private readonly int myStartColumn;
    private readonly int myStartMethodInNewClassSyntaxTree;
    /// <summary>
    /// Next id to hand out; after the walk it equals the number of ids issued, which Visit reports
    /// as lastNodeId.
    /// </summary>
    private int myNodeId;
    /// <summary>
    /// True while inside the outermost logical expression, so nested operators join its id instead
    /// of taking a new one.
    /// </summary>
    private bool myLogicalExpressionVisiting;
    private int? myLogicalExpressionId;
    private readonly ILogger myLogger;
    /// <summary>
    /// Ids of the expressions currently being visited; Stack.ToArray copies them top first, so the
    /// innermost id comes first in the snapshot.
    /// </summary>
    private readonly Stack<int> myCurrentNodes = new Stack<int>();
    /// <summary>
    /// Stays null if no token matches the target position.
    /// </summary>
    private int[] myTrackerTrackNodeIds;
    private readonly List<DFAGraySpanInfo> myStaticallyDeterminedLocations = new List<DFAGraySpanInfo>();
    /// <summary>
    /// Attached to the matched token so callers can locate it in the rewritten tree; the value
    /// repeats the key.
    /// </summary>
    public const string AnnotationKey = "currentNode";
    public const string AnnotationValue = AnnotationKey;

    public static CSharpSyntaxNode Visit(SyntaxTree syntaxTree, int execLine, int startColumn,
      int startMethodLineInSyntaxTree, out int lastNodeId, out int[] currentNodeIds,
      out ICollection<DFAGraySpanInfo> staticallyDeterminedLocations)
    {
      // A fresh rewriter per call, since the id counter, the found flag and the stacks are
      // per-walk state.
      var withTrackerReWriter = new WithTrackerReWriter(execLine, startColumn, startMethodLineInSyntaxTree);
      var visit = withTrackerReWriter.Visit(syntaxTree.GetRoot());
      lastNodeId = withTrackerReWriter.myNodeId;
      currentNodeIds = withTrackerReWriter.myTrackerTrackNodeIds;
      staticallyDeterminedLocations = withTrackerReWriter.myStaticallyDeterminedLocations;
      return (CSharpSyntaxNode) visit;
    }

    /// <summary>
    /// Once set, Visit skips the DontTrackNode check and VisitToken stops matching, so only the
    /// first matching token in traversal order is annotated.
    /// </summary>
    private bool myNodeOrTokenFound;

    public override SyntaxNode Visit(SyntaxNode node)
    {
      // Before the target is found, DontTrackNode may substitute its own node for a whole subtree,
      // and that subtree is then not walked by this rewriter.
      if (node != null && !myNodeOrTokenFound && DontTrackNode(node.GetLocation().GetLineSpan(), out var nodeToReturn)) return nodeToReturn;
      return base.Visit(node);
    }

    /// <summary>
    /// Span of the matched token in the input tree, not the rewritten one.
    /// </summary>
    private Location myOriginalPointLocation;

    public override SyntaxToken VisitToken(SyntaxToken token)
    {
      if (myNodeOrTokenFound) return base.VisitToken(token);
      var fileLinePositionSpan = token.GetLocation().GetLineSpan();
      // Either edge may hit: for a token spanning columns 4 to 7 on the exec line, a start column
      // of 4 or of 7 matches.
      if ((fileLinePositionSpan.StartLinePosition.Line == myExecLine &&
           fileLinePositionSpan.StartLinePosition.Character == myStartColumn) ||
          (fileLinePositionSpan.EndLinePosition.Line == myExecLine &&
           fileLinePositionSpan.EndLinePosition.Character == myStartColumn))
      {
        var alreadyFound = myNodeOrTokenFound;
        myNodeOrTokenFound = true;
        var visitToken = base.VisitToken(token);
        if (!alreadyFound)
        {
          myOriginalPointLocation = token.GetLocation();
          visitToken = visitToken.WithAdditionalAnnotations(new SyntaxAnnotation(AnnotationKey, AnnotationValue));
          // Snapshot taken while the enclosing expressions' ids are still pushed, e.g. a token
          // inside a ternary whose condition holds a logical expression yields the ids of both.
          myTrackerTrackNodeIds = myCurrentNodes.ToArray();
        }

        return visitToken;
      }
      return base.VisitToken(token);
    }

    private Stack<(StatementSyntax Statement, int AnnotationId)?> myCurrentLoopsStatements = new Stack<(StatementSyntax Statement, int AnnotationId)?>();
    private WithTrackerReWriter(int execLine, int startColumn, int startMethodLineInSyntaxTree)
      : base(false)
    {
      myExecLine = execLine;
      myStartColumn = startColumn;
      myStartMethodInNewClassSyntaxTree = startMethodLineInSyntaxTree;
      myLogger = Logger.GetLogger<WithTrackerReWriter>();
    }

    public override SyntaxNode VisitBinaryExpression(BinaryExpressionSyntax node)
    {
      var binaryExpressionKind = node.Kind() == SyntaxKind.CoalesceExpression;
      // Non-boolean binary expressions, such as arithmetic, get only parentheses around their
      // rewritten children, which keeps precedence once operands grow into calls.
      if (!IsExpressionWithBooleanResult(node) && !binaryExpressionKind)
        return SyntaxFactory.ParenthesizedExpression((ExpressionSyntax) base.VisitBinaryExpression(node).NotNull());

      var temp = myLogicalExpressionVisiting;
      // Only the outermost operator allocates and pushes an id; for a && b || c, the || takes id n
      // and the inner && reuses n.
      if (!myLogicalExpressionVisiting)
      {
        myLogicalExpressionVisiting = true;
        myLogicalExpressionId = myNodeId++;
        myCurrentNodes.Push(myLogicalExpressionId.NotNull());
      }

      var logicalExpressionId = myLogicalExpressionId.NotNull();
      // Children are visited while the id is on the stack, so a target token inside them records
      // it.
      var result = (BinaryExpressionSyntax) base.VisitBinaryExpression(node) ?? throw new NullReferenceException();
      if (!temp)
      {
        myLogicalExpressionVisiting = false;
        myLogicalExpressionId = null;
        myCurrentNodes.Pop();
      }

      if (binaryExpressionKind)
      {
        var startLinePosition = node.Right.GetLocation().GetMappedLineSpan().StartLinePosition;
        var endLinePosition = node.Right.GetLocation().GetMappedLineSpan().EndLinePosition;
        // Only the outermost expression prefixes StartWalkingNode; nested ones already run under
        // it.
        var expression = temp ? result.Left : StartWalkingNode(logicalExpressionId, result.Left);
        // The gray span is the right operand's mapped span, taken from GetMappedLineSpan, so it
        // follows #line directives. If Wrap gives null, the coalesce result is returned unwrapped
        // and without outer parentheses.
        var grayOutIfNotNullExpr = Wrap(logicalExpressionId, startLinePosition.Line, endLinePosition.Line,
          startLinePosition.Character, endLinePosition.Character, nameof(ITracker.GrayOutIfNotNull),
          node.Left.GetLocation().GetLineSpan(), expression);
        if (grayOutIfNotNullExpr == null) return result;
        return result.WithLeft(grayOutIfNotNullExpr);
      }

      var kind = node.Kind();
      if (kind == SyntaxKind.LogicalOrExpression)
      {
        // For a || b the grayed span runs from the operator to the end of b, the part skipped when
        // a is true.
        var startLineOp = node.OperatorToken.GetLocation().GetLineSpan().StartLinePosition;
        var endLineR = node.Right.GetLocation().GetLineSpan().EndLinePosition;
        var grayOutLeft = GrayOutIfTrue(logicalExpressionId, result.Left, startLineOp.Line, endLineR.Line,
          startLineOp.Character, endLineR.Character, node.Left.GetLocation().GetLineSpan());
        if (grayOutLeft != null)
          result = result.Update(grayOutLeft, result.OperatorToken, result.Right);
      }
      else if (kind == SyntaxKind.LogicalAndExpression)
      {
        var startLineOp = node.OperatorToken.GetLocation().GetLineSpan().StartLinePosition;
        var endLineR = node.Right.GetLocation().GetLineSpan().EndLinePosition;
        // Same span as the || case, but grayed when the left side is false.
        var grayOutLeft = GrayOutIfFalse(logicalExpressionId, result.Left, startLineOp.Line, endLineR.Line,
          startLineOp.Character, endLineR.Character, node.Left.GetLocation().GetLineSpan());
        if (grayOutLeft != null)
          result = result.Update(grayOutLeft, result.OperatorToken, result.Right);
      }

      ParenthesizedExpressionSyntax wrappedExpression = null;
      if (IsLogicalOperation(node))
      {
        // Operands that are not boolean-valued get a hint at their own end position; operands that
        // are boolean expressions are hinted by their own visit.
        if (!IsExpressionWithBooleanResult(node.Left))
        {
          var fileLinePositionSpan = node.Left.GetLocation().GetLineSpan();
          var parenthesizedExpressionSyntax = AddHint(logicalExpressionId, result.Left,
            fileLinePositionSpan.EndLinePosition.Line,
            fileLinePositionSpan.EndLinePosition.Character, fileLinePositionSpan);
          if (parenthesizedExpressionSyntax != null)
            result = result.WithLeft(parenthesizedExpressionSyntax);
        }
        if (!IsExpressionWithBooleanResult(node.Right))
        {
          var fileLinePositionSpan = node.Right.GetLocation().GetLineSpan();
          var parenthesizedExpressionSyntax = AddHint(logicalExpressionId, result.Right,
            fileLinePositionSpan.EndLinePosition.Line,
            fileLinePositionSpan.EndLinePosition.Character, fileLinePositionSpan);
          if (parenthesizedExpressionSyntax != null)
            result = result.WithRight(parenthesizedExpressionSyntax);
        }
      }
      else if (!IsExpressionWithBooleanResult(node.Left) && !IsExpressionWithBooleanResult(node.Right))
      {
        var endLinePosition = node.GetLocation().GetLineSpan().EndLinePosition;
        wrappedExpression = AddHint(logicalExpressionId, result, endLinePosition.Line,
          endLinePosition.Character, node.Left.GetLocation().GetLineSpan());
      }

      if (wrappedExpression != null)
        return SyntaxFactory.ParenthesizedExpression(temp
          ? wrappedExpression
          : PrefixWithStartWalkingNode(logicalExpressionId, wrappedExpression));

      return SyntaxFactory.ParenthesizedExpression(temp
        ? result
        : PrefixWithStartWalkingNode(logicalExpressionId, result));
    }

    public override SyntaxNode VisitPrefixUnaryExpression(PrefixUnaryExpressionSyntax node)
    {
      // Only ! is instrumented; other prefix operators such as - or ++ pass through unchanged.
      if (node.Kind() != SyntaxKind.LogicalNotExpression) return base.VisitPrefixUnaryExpression(node);
      var temp = myLogicalExpressionVisiting;
      if (!myLogicalExpressionVisiting)
      {
        myLogicalExpressionVisiting = true;
        myLogicalExpressionId = myNodeId++;
        myCurrentNodes.Push(myLogicalExpressionId.NotNull());
      }

      var logicalExpressionId = myLogicalExpressionId.NotNull();
      var result = (PrefixUnaryExpressionSyntax) base.VisitPrefixUnaryExpression(node);
      if (!temp)
      {
        myLogicalExpressionVisiting = false;
        myLogicalExpressionId = null;
        myCurrentNodes.Pop();
      }

      // When the operand already came back as an AddHint call, the ! is rebuilt around the
      // expression that helper returns before the whole negation is hinted.
      if (IsTrackerAddHintMethodUnderLogicalNotExpression(result, out var expressionSyntax))
        result = SyntaxFactory.PrefixUnaryExpression(SyntaxKind.LogicalNotExpression, expressionSyntax);
      var fileLinePositionSpan = node.GetLocation().GetLineSpan();
      var parenthesizedExpressionSyntax = AddHint(logicalExpressionId, result, fileLinePositionSpan.EndLinePosition.Line,
        fileLinePositionSpan.EndLinePosition.Character, fileLinePositionSpan);
      if (parenthesizedExpressionSyntax != null)
      {
        if (!temp) return PrefixWithStartWalkingNode(logicalExpressionId, parenthesizedExpressionSyntax);
        return parenthesizedExpressionSyntax;
      }

      if (!temp) return PrefixWithStartWalkingNode(logicalExpressionId, result);
      return result;
    }

    public override SyntaxNode VisitConditionalExpression(ConditionalExpressionSyntax node)
    {
      var fileLinePositionSpan = node.Condition.GetLocation().GetLineSpan();

      // A condition span that DonTRewRite rejects leaves the conditional untouched, with no id
      // allocated.
      if (DonTRewRite(fileLinePositionSpan)) return base.VisitConditionalExpression(node);

      // Always a new id, independent of any enclosing logical expression, and on the stack only
      // while children are visited.
      var nodeId = myNodeId++;
      myCurrentNodes.Push(nodeId);
      var result = (ConditionalExpressionSyntax) base.VisitConditionalExpression(node).NotNull();
      myCurrentNodes.Pop();
      // Parenthesized so the condition stays a single operand after it is wrapped in calls.
      ExpressionSyntax annotatedCondition = SyntaxFactory.ParenthesizedExpression(result.Condition);
      if (!IsExpressionWithBooleanResult(node.Condition))
        annotatedCondition = AddHint(nodeId, annotatedCondition,
          node.Condition.GetLocation().GetLineSpan().EndLinePosition.Line,
          node.Condition.GetLocation().GetLineSpan().EndLinePosition.Character,
          fileLinePositionSpan);

      var whenTrueStart = node.WhenTrue.GetLocation().GetLineSpan().StartLinePosition;
      var whenTrueEnd = node.WhenTrue.GetLocation().GetLineSpan().EndLinePosition;
      
      // Layered inside out: the condition is wrapped by GrayOutIfFalse over the whenTrue span,
      // then GrayOutIfTrue over the whenFalse span, then StartWalkingNode; NotNull asserts each
      // step gives an expression.
      var grayOutIfFalse = GrayOutIfFalse(nodeId, annotatedCondition, whenTrueStart.Line, whenTrueEnd.Line,
        whenTrueStart.Character, whenTrueEnd.Character, fileLinePositionSpan).NotNull();

      var whenFalseStart = node.WhenFalse.GetLocation().GetLineSpan().StartLinePosition;
      var whenFalseEnd = node.WhenFalse.GetLocation().GetLineSpan().EndLinePosition;
      var grayOutIfTrue = GrayOutIfTrue(nodeId, grayOutIfFalse, whenFalseStart.Line, whenFalseEnd.Line,
        whenFalseStart.Character, whenFalseEnd.Character, fileLinePositionSpan).NotNull();

      var wrappedCondition = PrefixWithStartWalkingNode(nodeId, grayOutIfTrue);

      return result.WithCondition(wrappedCondition);
    }

    private FileLinePositionSpan GetLasIfChainBlockLocation(IfStatementSyntax node)
    {
      var lastIf = node;
      // Follows else-if links to the last if, e.g. for if (a) A else if (b) B else C it stops at
      // if (b).
      while (lastIf.Else?.Statement is IfStatementSyntax ifSyntax)
        lastIf = ifSyntax;

      // Gives C's span when a final else exists; for if (a) A else if (b) B it gives B's span.
      var lastStatement = lastIf.Else?.Statement ?? lastIf?.Statement;
      return lastStatement.GetLocation().GetLineSpan();
    }
  }
}
