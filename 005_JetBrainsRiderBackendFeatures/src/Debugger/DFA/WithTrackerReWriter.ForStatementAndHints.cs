/*
 * Rewrites C# syntax so that conditions feed a generated tracker class,
 * ___GeneratedEvaluationAssembly___Tracker, with node ids and source spans. It also holds the
 * position tests used against the current execution point. VisitForStatement hands out a new node
 * id from myNodeId and pushes it onto myCurrentNodes and myCurrentLoopsStatements before the
 * children are visited, so builders called during that visit see the loop id. The "currentNode"
 * annotation is cleared from an expression before it is wrapped and put back on the new outer
 * wrapper, so the marker always ends up on the outermost rewritten node. Line numbers sent to the
 * tracker are made relative to myStartMethodInNewClassSyntaxTree; columns are passed through
 * unchanged.
 */
#nullable enable
using System;
using System.Linq;
using System.Diagnostics;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis; // FileLinePositionSpan
using Microsoft.CodeAnalysis.Text;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Rider.Model.DebuggerWorker;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.DFA
{
    public partial class WithTrackerReWriter : CSharpSyntaxRewriter
    {
        /// <summary>
        /// A for loop without a condition is only visited for its children; otherwise its condition
        /// is wrapped with loop-entry tracker calls after the children have been rewritten.
        /// </summary>
        public override SyntaxNode? VisitForStatement(ForStatementSyntax node)
        {
            if (node.Condition == null)
            {
                return base.VisitForStatement(node);
            }
            
            try
            {
                // The id is reserved before the base visit, so nested nodes get higher ids than
                // their enclosing loop.
                int forNodeId = myNodeId++;
                // The pushes come before base.VisitForStatement so that nested rewrites can see
                // this loop and id; the finally block pops both even if rewriting throws.
                myCurrentLoopsStatements.Push((node.Statement, forNodeId));
                myCurrentNodes.Push(forNodeId);
                var fs = (ForStatementSyntax) base.VisitForStatement(node)
                    .NotNull("(ForStatementSyntax)base.VisitForStatement(node)");

                // The body span comes from the original node, not the rewritten one, so the
                // tracker gets positions in the user's source. The wrapping happens while
                // forNodeId is still on myCurrentNodes.
                var condition = WrapLoopCondition(forNodeId, fs.Condition!, node.Statement!.GetLocation().GetLineSpan());
                // If the marker sits in any part of the loop header (condition, open paren,
                // declaration or an incrementor), the loop is dropped from myTrackerTrackNodeIds.
                if ((fs.Condition?.HasAnnotations("currentNode") ?? false) 
                    || fs.OpenParenToken.HasAnnotations("currentNode") 
                    || (fs.Declaration?.HasAnnotations("currentNode") ?? false) 
                    || fs.Incrementors.Any(x => x.HasAnnotations("currentNode")))
                {
                    // This builds a new array that holds every id except forNodeId; duplicates of
                    // it are removed too.
                    myTrackerTrackNodeIds = myTrackerTrackNodeIds.Where(x => x != forNodeId).ToArray();
                }

                return fs.WithCondition(condition);
            }
            finally
            {
                // Pops run in reverse order of the pushes and must match them one to one, or later
                // loops would see stale ids.
                myCurrentNodes.Pop();
                myCurrentLoopsStatements.Pop();
            }
        }

        /// <summary>
        /// Matches the shape !( Tracker.AddFalseHint...(...) op (X op ...) ) and returns X in new
        /// parentheses through expressionUnder. Any other shape returns false and leaves
        /// expressionUnder null.
        /// </summary>
        private bool IsTrackerAddHintMethodUnderLogicalNotExpression(PrefixUnaryExpressionSyntax node, out ParenthesizedExpressionSyntax? expressionUnder)
        {
            expressionUnder = null;
            if (!(node.Operand is ParenthesizedExpressionSyntax opParen))
                return false;
            if (!(Unwrap(opParen) is BinaryExpressionSyntax bin))
                return false;
            if (!(bin.Left is InvocationExpressionSyntax invocationExpression))
                return false;
            if (!(invocationExpression.Expression is MemberAccessExpressionSyntax memberAccess))
                return false;

            // The match is on the member access source text, so any tracker method whose name
            // begins with AddFalseHint qualifies.
            if (memberAccess.ToString().StartsWith("___GeneratedEvaluationAssembly___Tracker.AddFalseHint"))
            {
                // The right side is cast to BinaryExpressionSyntax without a check, so a matched
                // hint whose right operand isn't binary throws InvalidCastException.
                expressionUnder = SyntaxFactory.ParenthesizedExpression(((BinaryExpressionSyntax) bin.Right).Left);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Strips any depth of parentheses, for example ((a &amp;&amp; b)) gives a &amp;&amp; b; a
        /// node that isn't parenthesized comes back as is.
        /// </summary>
        private CSharpSyntaxNode Unwrap(CSharpSyntaxNode node)
        {
            while (node is ParenthesizedExpressionSyntax pe)
                node = pe.Expression;
            return node;
        }

        /// <summary>
        /// True only when the unwrapped kind is &amp;&amp;, ||, ! or ^. The test is purely
        /// syntactic, so an integer a ^ b also counts.
        /// </summary>
        private bool IsLogicalOperation(CSharpSyntaxNode n)
        {
            SyntaxKind kind = Unwrap(n).Kind();

            // result is the negation of the kind test and is negated again on return.
            var result = !(kind == SyntaxKind.LogicalAndExpression ||
                           kind == SyntaxKind.LogicalOrExpression ||
                           kind == SyntaxKind.LogicalNotExpression ||
                           kind == SyntaxKind.ExclusiveOrExpression);
            return !result;
        }

        /// <summary>
        /// Syntactic check for comparisons and logical operators after unwrapping parentheses; a
        /// bool-returning call or variable gives false.
        /// </summary>
        private bool IsExpressionWithBooleanResult(CSharpSyntaxNode n)
        {
            SyntaxKind kind = Unwrap(n).Kind();

            return (kind == SyntaxKind.EqualsExpression ||
                     kind == SyntaxKind.NotEqualsExpression ||
                     kind == SyntaxKind.LessThanExpression ||
                     kind == SyntaxKind.LessThanOrEqualExpression ||
                     kind == SyntaxKind.GreaterThanExpression ||
                     kind == SyntaxKind.GreaterThanOrEqualExpression ||
                     kind == SyntaxKind.LogicalAndExpression ||
                     kind == SyntaxKind.LogicalOrExpression ||
                     kind == SyntaxKind.LogicalNotExpression ||
                     kind == SyntaxKind.ExclusiveOrExpression);
        }

        /// <summary>
        /// Adds a hint only when the original if condition is neither a binary expression nor a
        /// logical not, for example if (flag) or if (Check()). Other conditions keep rewrittenIf
        /// unchanged.
        /// </summary>
        private IfStatementSyntax AddHintForIfStatement(int nodeId, IfStatementSyntax originalIf, IfStatementSyntax rewrittenIf)
        {
            var cond = originalIf.Condition;
            
            if (!(cond is BinaryExpressionSyntax) && cond.Kind() != SyntaxKind.LogicalNotExpression)
            {
                // The hint position is the end of the original condition, taken from the user's
                // source rather than from the rewritten tree.
                var endLinePosition = cond.GetLocation().GetLineSpan().EndLinePosition;

                var newExpr = AddHint(nodeId, 
                    TryClearAnnotate(rewrittenIf.Condition, out bool needRestore), 
                    endLinePosition.Line, endLinePosition.Character, 
                    cond.GetLocation().GetLineSpan());
                // When AddHint yields null, the rewritten if is returned untouched; otherwise the
                // cleared marker is put back on the whole new if statement.
                if (newExpr != null)
                    rewrittenIf = AnnotateIfNeeded(rewrittenIf.WithCondition(newExpr), needRestore);
            }
            return rewrittenIf;
        }

        public DFAGraySpanInfo From(LinePosition begin, LinePosition end)
        {
            return new DFAGraySpanInfo(begin.Line - myStartMethodInNewClassSyntaxTree, 
                end.Line - myStartMethodInNewClassSyntaxTree,
                begin.Character, 
                end.Character);
        }

        /// <summary>
        /// Records a span whose graying is fixed before any tracking runs, using the same relative
        /// lines as From.
        /// </summary>
        public void AddStaticGraying(LinePosition begin, LinePosition end)
        {
            myStaticallyDeterminedLocations.Add(From(begin, end));
        }

        /// <summary>
        /// Compares line spans only (line first, then character), with both ends inclusive. The
        /// file paths of the two locations are not compared.
        /// </summary>
        public static bool IsLocationWithin(SyntaxNode node, Location location)
        {
            var fs = node.GetLocation().GetLineSpan();
            
            return fs.StartLinePosition <= location.GetLineSpan().StartLinePosition 
                   && fs.EndLinePosition >= location.GetLineSpan().EndLinePosition;
        }
        
        /// <summary>
        /// Strict comparison of start positions, so two nodes starting at the same position give
        /// false both ways.
        /// </summary>
        public static bool IsNodeEarlierThan(SyntaxNode left, SyntaxNode right)
        {
            var lft = left.GetLocation().GetLineSpan().StartLinePosition;
            var rht = right.GetLocation().GetLineSpan().StartLinePosition;
            return lft < rht;
        }

        private bool IsNodeHigherThanExecutionPoint(SyntaxNode node)
        {
            var endPos = node.GetLocation().GetLineSpan().EndLinePosition;
            return (endPos.Line < myExecLine || (endPos.Line == myExecLine && endPos.Character <= myStartColumn));
        }

        // Returns the number of statements of the block that end above the current execution point
        // Returns -1 if no such statement can be found or if we are above the block!
        private int CountOfStatementsAbove(BlockSyntax node)
        {
            var start = node.GetLocation().GetLineSpan().StartLinePosition;
            if (start.Line > myExecLine || (start.Line == myExecLine && start.Character > myStartColumn))
                return -1;

            for (int i = 0; i < node.Statements.Count; i++)
            {
                var s = node.Statements[i];
                if (!IsNodeHigherThanExecutionPoint(s))
                {
                    return i;
                }
            }
            return -1;
        }

        
        /// <summary>
        /// The annotation kind and data are both "currentNode". Syntax nodes are immutable, so
        /// Annotate and the clearing helpers return new nodes that the caller must keep.
        /// </summary>
        private bool IsAnnotated<T>(T condition) where T : SyntaxNode => condition.HasAnnotations("currentNode");

        private T Annotate<T>(T t) where T : SyntaxNode =>
            t.WithAdditionalAnnotations(new SyntaxAnnotation("currentNode", "currentNode"));

        private T ClearAnnotate<T>(T t) where T : SyntaxNode => t.WithoutAnnotations("currentNode");

        /// <summary>
        /// Lets a caller wrap an expression without carrying the marker inside, then pass
        /// wasAnnotated to AnnotateIfNeeded to move the marker onto the wrapper.
        /// </summary>
        private T TryClearAnnotate<T>(T t, out bool wasAnnotated) where T : SyntaxNode
        {
            wasAnnotated = IsAnnotated(t);
            return t.WithoutAnnotations("currentNode");
        }

        private T AnnotateIfNeeded<T>(T node, bool needed) where T : SyntaxNode
        {
            if (needed) node = Annotate(node);
            return node;
        }


        /// <summary>
        /// Produces StartWalkingNode-prefixed Add_id(...) &amp;&amp; ((condition) &amp;&amp;
        /// Drop_id(...)). Because of short-circuiting, the condition runs only if the add call
        /// yields true, and the drop call runs only if the condition is true. So a false condition
        /// leaves the add without a matching drop.
        /// </summary>
        private ExpressionSyntax WrapLoopCondition(int loopNodeId, ExpressionSyntax condition, FileLinePositionSpan bodySpan)
        {
            var before = IsAnnotated(condition);
            if (before) 
                condition = ClearAnnotate(condition);

            var inner = SyntaxFactory.BinaryExpression(
                SyntaxKind.LogicalAndExpression,
                SyntaxFactory.ParenthesizedExpression(condition),
                AnnotateLoopCondition(loopNodeId, bodySpan, false));
            
            var full = SyntaxFactory.BinaryExpression(
                SyntaxKind.LogicalAndExpression,
                AnnotateLoopCondition(loopNodeId, bodySpan, true),
                inner);

            var added = PrefixWithStartWalkingNode(loopNodeId, full);
            // The marker moves from the original condition to the outermost expression, so header
            // checks like the one in VisitForStatement still find it.
            return before ? Annotate(added) : added;
        }

        /// <summary>
        /// Builds the add or drop call for the loop body span. For loop id 7 with before set to
        /// true, the method name is AddLoopNotEnteredAssumption_7.
        /// </summary>
        private InvocationExpressionSyntax AnnotateLoopCondition(int loopNodeId, FileLinePositionSpan bodySpan, bool before)
        {
            int b_startLine = bodySpan.StartLinePosition.Line;
            int b_startColumn = bodySpan.StartLinePosition.Character;
            int b_endLine = bodySpan.EndLinePosition.Line;
            int b_endColumn = bodySpan.EndLinePosition.Character;

            // The ids are the current node stack plus the loop id. When called from
            // VisitForStatement, the loop id is already on the stack and so appears twice.
            var nodeIds = myCurrentNodes.ToList();
            nodeIds.Add(loopNodeId);
            
            string methodName = (before ? "AddLoopNotEnteredAssumption" : "DropLoopNotEnteredAssumption") + $"_{loopNodeId}" ;

            return Wrap(nodeIds.ToArray(), loopNodeId, b_startLine, b_endLine, b_startColumn, b_endColumn, methodName, bodySpan);
        }
        
        /// <summary>
        /// Builds ___GeneratedEvaluationAssembly___Tracker.methodName(ids, nodeId, sl, sc, el, ec).
        /// Note that the argument order interleaves lines and columns, unlike the parameter order.
        /// </summary>
        private InvocationExpressionSyntax Wrap(int[] allNodes, int nodeId, int sl, int el, int sc, int ec,
            string methodName, FileLinePositionSpan location)
        {
            // Only lines are shifted: sl 45 with an offset of 40 is emitted as literal 5, while sc
            // and ec stay absolute columns.
            sl -= myStartMethodInNewClassSyntaxTree;
            el -= myStartMethodInNewClassSyntaxTree;
            var invocationSyntax = SyntaxFactory.InvocationExpression(
                    SyntaxFactory.MemberAccessExpression(
                        SyntaxKind.SimpleMemberAccessExpression,
                        SyntaxFactory.IdentifierName("___GeneratedEvaluationAssembly___Tracker"),
                        SyntaxFactory.Token(SyntaxKind.DotToken),
                        SyntaxFactory.IdentifierName(methodName)))
                .WithArgumentList(
                    SyntaxFactory.ArgumentList(
                        SyntaxFactory.SeparatedList<ArgumentSyntax>(
                            new SyntaxNodeOrToken[]
                            {
                                SyntaxFactory.Argument(CreateArray(allNodes)),
                                SyntaxFactory.Token(SyntaxKind.CommaToken),
                                SyntaxFactory.Argument(
                                    SyntaxFactory.LiteralExpression(
                                        SyntaxKind.NumericLiteralExpression,
                                        SyntaxFactory.Literal(nodeId))),
                                SyntaxFactory.Token(SyntaxKind.CommaToken),
                                SyntaxFactory.Argument(
                                    SyntaxFactory.LiteralExpression(
                                        SyntaxKind.NumericLiteralExpression,
                                        SyntaxFactory.Literal(sl))),
                                SyntaxFactory.Token(SyntaxKind.CommaToken),
                                SyntaxFactory.Argument(
                                    SyntaxFactory.LiteralExpression(
                                        SyntaxKind.NumericLiteralExpression,
                                        SyntaxFactory.Literal(sc))),
                                SyntaxFactory.Token(SyntaxKind.CommaToken),
                                SyntaxFactory.Argument(
                                    SyntaxFactory.LiteralExpression(
                                        SyntaxKind.NumericLiteralExpression,
                                        SyntaxFactory.Literal(el))),
                                SyntaxFactory.Token(SyntaxKind.CommaToken),
                                SyntaxFactory.Argument(
                                    SyntaxFactory.LiteralExpression(
                                        SyntaxKind.NumericLiteralExpression,
                                        SyntaxFactory.Literal(ec))),
                            })));
            return invocationSyntax;
        }
        
        /// <summary>
        /// Produces ((expr) &amp;&amp; GrayOutRestOfLoopReturnTrue(...)), so the tracker call runs
        /// only when expr is true. The id list is the current node stack plus nodeId, while the id
        /// argument is loopId.
        /// </summary>
        [CanBeNull]
        ParenthesizedExpressionSyntax? GrayOutResultOfLoopIfTrue(int nodeId, int loopId,
            ExpressionSyntax expressionSyntax, int st, int el, int sc, int ec, FileLinePositionSpan location)
        {
            var invocationSyntax = Wrap(myCurrentNodes.Concat(nodeId).ToArray(), loopId, st, el, sc, ec, "GrayOutRestOfLoopReturnTrue", location);

            if (invocationSyntax == null) return null;
            
            var b = SyntaxFactory.BinaryExpression(
                SyntaxKind.LogicalAndExpression,
                SyntaxFactory.ParenthesizedExpression(TryClearAnnotate(expressionSyntax, out bool needRestore)),
                invocationSyntax);
            return AnnotateIfNeeded(SyntaxFactory.ParenthesizedExpression(b), needRestore);
        }

        /// <summary>
        /// Produces (AddGrayOutRestOfLoopAssumption_n(...) &amp;&amp; ((expr) &amp;&amp;
        /// DropGrayOutRestOfLoopAssumption_n(...))). The drop runs only if the add yields true and
        /// expr is true, so a false expr leaves the assumption added.
        /// </summary>
        [CanBeNull]
        ParenthesizedExpressionSyntax? GrayOutResultOfLoopIfFalse(int nodeId,
            ExpressionSyntax expressionSyntax, int st, int el, int sc, int ec, FileLinePositionSpan location)
        {
            var invocationSyntax = Wrap(myCurrentNodes.Concat(nodeId).ToArray(), nodeId, st, el, sc, ec, $"AddGrayOutRestOfLoopAssumption_{nodeId}", location);
            var invocationSyntaxForRight = Wrap(myCurrentNodes.Concat(nodeId).ToArray(), nodeId, st, el, sc, ec, $"DropGrayOutRestOfLoopAssumption_{nodeId}", location);

            if (invocationSyntax == null || invocationSyntaxForRight == null) return null;

            var bLeft = SyntaxFactory.BinaryExpression(
                SyntaxKind.LogicalAndExpression,
                SyntaxFactory.ParenthesizedExpression(TryClearAnnotate(expressionSyntax, out bool needRestore)),
                invocationSyntaxForRight);
            var a = SyntaxFactory.BinaryExpression(
                SyntaxKind.LogicalAndExpression,
                invocationSyntax,
                bLeft);
            return AnnotateIfNeeded(SyntaxFactory.ParenthesizedExpression(a), needRestore);
        }
        
        /// <summary>
        /// Wraps each span value in a one-element array and delegates to the array overload.
        /// </summary>
        [CanBeNull]
        ParenthesizedExpressionSyntax? GrayOutIfTrue(int nodeId,
            ExpressionSyntax expressionSyntax, int st, int el, int sc, int ec, FileLinePositionSpan location)
        {
            return GrayOutIfTrue(nodeId, expressionSyntax, new[] {st}, new []{el}, new []{sc}, new []{ec}, location);
        }
        
        /// <summary>
        /// Produces ((expr) &amp;&amp; GrayOut(...)) over possibly several spans, so graying is
        /// reported only when expr evaluates to true. The marker moves to the outer parentheses.
        /// </summary>
        [CanBeNull]
        ParenthesizedExpressionSyntax? GrayOutIfTrue(int nodeId,
            ExpressionSyntax expressionSyntax, int[] st, int[] el, int[] sc, int[] ec, FileLinePositionSpan location)
        {
            var invocationSyntax = Wrap(nodeId, null, st, el, sc, ec, "GrayOut", location);

            if (invocationSyntax == null) return null;
            
            var b = SyntaxFactory.BinaryExpression(
                SyntaxKind.LogicalAndExpression,
                SyntaxFactory.ParenthesizedExpression(TryClearAnnotate(expressionSyntax, out bool needRestore)),
                invocationSyntax);
            return AnnotateIfNeeded(SyntaxFactory.ParenthesizedExpression(b), needRestore);
        }

        /// <summary>
        /// Single-span form that delegates to the array overload.
        /// </summary>
        [CanBeNull]
        ParenthesizedExpressionSyntax? GrayOutIfFalse(int nodeId,
            ExpressionSyntax expressionSyntax, int startLine, int endLine, int startColumn, int endColumn, FileLinePositionSpan location)
        {
            return GrayOutIfFalse(nodeId, expressionSyntax, new[] {startLine}, new []{endLine}, new []{startColumn}, new []{endColumn}, location);
        }
        
        /// <summary>
        /// Like the loop variant: the add call runs first, expr runs only if the add yields true,
        /// and the drop call runs only if expr is also true. Both method names carry nodeId as a
        /// suffix.
        /// </summary>
        [CanBeNull]
        ParenthesizedExpressionSyntax? GrayOutIfFalse(int nodeId,
            ExpressionSyntax expressionSyntax, int[] st, int[] el, int[] sc, int[] ec, FileLinePositionSpan location)
        {
            var invocationAddAssumption = Wrap(nodeId, null, st, el, sc, ec, $"GrayOutAddAssumption_{nodeId}", location);
            var invocationDropAssumption = Wrap(nodeId, null, st, el, sc, ec, $"GrayOutDropAssumption_{nodeId}", location);

            if (invocationAddAssumption == null || invocationDropAssumption == null) return null;
            
            var bLeft = SyntaxFactory.BinaryExpression(
                SyntaxKind.LogicalAndExpression,
                SyntaxFactory.ParenthesizedExpression(TryClearAnnotate(expressionSyntax, out bool needRestore)),
                invocationDropAssumption);
            var a = SyntaxFactory.BinaryExpression(
                SyntaxKind.LogicalAndExpression,
                invocationAddAssumption,
                bLeft);
            return AnnotateIfNeeded(SyntaxFactory.ParenthesizedExpression(a), needRestore);
        }

        private bool DonTRewRite(FileLinePositionSpan l)
        {
            var startLine = l.StartLinePosition.Line;
            if (startLine < myExecLine)
            {
                return true;
            }
            if (startLine == myExecLine)
            {
                if (l.StartLinePosition.Character < myStartColumn)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
