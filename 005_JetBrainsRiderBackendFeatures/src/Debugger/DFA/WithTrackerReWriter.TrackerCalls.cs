/*
 * Builds the Roslyn syntax for calls into ___GeneratedEvaluationAssembly___Tracker that the
 * rewriter splices into rewritten code: value-wrapping calls, gray-out calls, rest-of-loop
 * gray-outs, switch-expression throw calls and condition hints. Every builder except
 * GrayRestOfLoop checks DonTRewRite on the source location, directly or through a Wrap overload
 * defined here, and returns null when it says true, so callers must handle null. Each copies the
 * shared myCurrentNodes list, appends its own id to the copy, and shifts line numbers, never
 * columns, by myStartMethodInNewClassSyntaxTree. Range calls emit node ids, start line, start
 * column, end line, end column, then an optional expression; hint calls carry one line and one
 * column.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Util;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace JetBrains.Rider.Backend.Features.Debugger.DFA
{
    public partial class WithTrackerReWriter : CSharpSyntaxRewriter
    {
        /// <summary>
        /// Array form of the tracker call, for ranges given as parallel arrays. Unlike the scalar
        /// Wrap, the expression goes in untouched: no TryClearAnnotate or AnnotateIfNeeded step.
        /// </summary>
        [CanBeNull]
        private InvocationExpressionSyntax Wrap(int nodeId, ExpressionSyntax expressionSyntax, int[] sl, int[] el, int[] sc, int[] ec, string methodName, FileLinePositionSpan location)
        {
            // A true result skips instrumentation entirely; the null reaches the caller instead of
            // a call node.
            if (DonTRewRite(location))
            {
                return null;
            }
            // Copying keeps myCurrentNodes itself unchanged. For example, with myCurrentNodes [3,
            // 4] and nodeId 7, the call receives [3, 4, 7] while the shared list stays [3, 4].
            var currentNodes = myCurrentNodes.ToList();
            currentNodes.Add(nodeId);
            // Only lines are rebased. With an offset of 40, sl [52, 53] becomes [12, 13], while sc
            // and ec keep their values.
            sl = sl.Select(x => x - myStartMethodInNewClassSyntaxTree).ToArray();
            el = el.Select(x => x - myStartMethodInNewClassSyntaxTree).ToArray();
            // The parameters arrive as sl, el, sc, ec, but the arguments are laid out as start
            // line, start column, end line, end column.
            var syntaxNodeOrTokens = new List<SyntaxNodeOrToken>
            {
                SyntaxFactory.Argument(CreateArray(currentNodes.ToArray())),
                SyntaxFactory.Token(SyntaxKind.CommaToken),
                SyntaxFactory.Argument(CreateArray(sl)),
                SyntaxFactory.Token(SyntaxKind.CommaToken),
                SyntaxFactory.Argument(CreateArray(sc)),
                SyntaxFactory.Token(SyntaxKind.CommaToken),
                SyntaxFactory.Argument(CreateArray(el)),
                SyntaxFactory.Token(SyntaxKind.CommaToken),
                SyntaxFactory.Argument(CreateArray(ec))
            };
            // With a null expression, as ThrowSwitchExpressionException passes, the generated call
            // ends after the end-column array.
            if (expressionSyntax != null)
            {
                syntaxNodeOrTokens.Add(SyntaxFactory.Token(SyntaxKind.CommaToken));
                syntaxNodeOrTokens.Add(SyntaxFactory.Argument(expressionSyntax));
            }
            
            // Produces ___GeneratedEvaluationAssembly___Tracker.<methodName>(nodes, sl, sc, el,
            // ec[, expr]).
            return SyntaxFactory.InvocationExpression(SyntaxFactory.MemberAccessExpression(
                    SyntaxKind.SimpleMemberAccessExpression,
                    SyntaxFactory.IdentifierName("___GeneratedEvaluationAssembly___Tracker"),
                    SyntaxFactory.Token(SyntaxKind.DotToken), SyntaxFactory.IdentifierName(methodName)))
                .WithArgumentList(SyntaxFactory.ArgumentList(SyntaxFactory.SeparatedList<ArgumentSyntax>(
                    syntaxNodeOrTokens)));
        }

        /// <summary>
        /// Scalar form of Wrap: the range is emitted as four integer literals instead of arrays,
        /// and the optional expression comes last.
        /// </summary>
        [CanBeNull]
        private InvocationExpressionSyntax Wrap(int nodeId, int st, int el, int sc, int ec, string methodName,
            FileLinePositionSpan location, ExpressionSyntax expressionSyntax = null)
        {
            if (DonTRewRite(location))
            {
                return null;
            }
            // Same rebasing as the array form. With an offset of 40, st 52 and el 55 become 12 and
            // 15, and the columns stay as given.
            st -= myStartMethodInNewClassSyntaxTree;
            el -= myStartMethodInNewClassSyntaxTree;
            var currentNodes = myCurrentNodes.ToList();
            currentNodes.Add(nodeId);
            var syntaxNodeOrTokens = new List<SyntaxNodeOrToken>
            {
                SyntaxFactory.Argument(CreateArray(currentNodes.ToArray())),
                SyntaxFactory.Token(SyntaxKind.CommaToken),
                SyntaxFactory.Argument(SyntaxFactory.LiteralExpression(SyntaxKind.NumericLiteralExpression,
                    SyntaxFactory.Literal(st))),
                SyntaxFactory.Token(SyntaxKind.CommaToken),
                SyntaxFactory.Argument(SyntaxFactory.LiteralExpression(SyntaxKind.NumericLiteralExpression,
                    SyntaxFactory.Literal(sc))),
                SyntaxFactory.Token(SyntaxKind.CommaToken),
                SyntaxFactory.Argument(SyntaxFactory.LiteralExpression(SyntaxKind.NumericLiteralExpression,
                    SyntaxFactory.Literal(el))),
                SyntaxFactory.Token(SyntaxKind.CommaToken),
                SyntaxFactory.Argument(SyntaxFactory.LiteralExpression(SyntaxKind.NumericLiteralExpression,
                    SyntaxFactory.Literal(ec)))
            };
            // Stays false when no expression is supplied, so AnnotateIfNeeded then receives false.
            var annotate = false;
            if (expressionSyntax != null)
            {
                syntaxNodeOrTokens.Add(SyntaxFactory.Token(SyntaxKind.CommaToken));
                // The expression passes through TryClearAnnotate first, and the flag it returns
                // through out decides whether AnnotateIfNeeded is applied to the new call.
                syntaxNodeOrTokens.Add(SyntaxFactory.Argument(TryClearAnnotate(expressionSyntax, out annotate)));
            }

            var invocationExpressionSyntax = SyntaxFactory.InvocationExpression(SyntaxFactory.MemberAccessExpression(
                    SyntaxKind.SimpleMemberAccessExpression,
                    SyntaxFactory.IdentifierName("___GeneratedEvaluationAssembly___Tracker"),
                    SyntaxFactory.Token(SyntaxKind.DotToken), SyntaxFactory.IdentifierName(methodName)))
                .WithArgumentList(SyntaxFactory.ArgumentList(SyntaxFactory.SeparatedList<ArgumentSyntax>(
                    syntaxNodeOrTokens)));
            return AnnotateIfNeeded(invocationExpressionSyntax, annotate);
        }

        /// <summary>
        /// Turns a condition into an expression that records a false hint and then, only if the
        /// condition holds, swaps it for a true hint. The condition's own value still decides the
        /// outcome whenever the first hint call returns false.
        /// </summary>
        [CanBeNull]
        private ParenthesizedExpressionSyntax AddHint(int nodeId, ExpressionSyntax expressionSyntax, int l, int c,
            FileLinePositionSpan location)
        {
            if (DonTRewRite(location))
            {
                return null;
            }
            // Both hint calls repeat the location check that just passed above. AssertNotNull
            // makes a null result fail here rather than build an expression with a missing
            // operand.
            var invocationExpressionSyntaxHint = AddHintCall(nodeId, l, c, location, "AddFalseHint").AssertNotNull();
            var syntaxExpressionHint = AddHintCall(nodeId, l, c, location, "DropFalseHintAddTrueHint").AssertNotNull();
            bool annotate;
            // The condition is parenthesized so a lower-precedence expression, such as an
            // assignment or conditional, stays a single operand of the &&.
            var simpleNameSyntaxRight =
                SyntaxFactory.BinaryExpression(SyntaxKind.LogicalAndExpression,
                    SyntaxFactory.ParenthesizedExpression(TryClearAnnotate(expressionSyntax, out annotate)), syntaxExpressionHint);
            // Generated shape is (AddFalseHint || ((expr) && DropFalseHintAddTrueHint));
            // short-circuiting makes the false hint run first, so the left call must return false
            // for the rest to run. The right call runs only when expr is true, so the hints
            // depend on this operand order.
            var expressionSyntaxLeft = SyntaxFactory.BinaryExpression(SyntaxKind.LogicalOrExpression, invocationExpressionSyntaxHint, 
                simpleNameSyntaxRight);
            // The outer parentheses keep the whole || chain one operand wherever it is spliced,
            // such as after a unary ! or inside a larger && chain.
            return AnnotateIfNeeded(SyntaxFactory.ParenthesizedExpression(expressionSyntaxLeft), annotate);
        }

        /// <summary>
        /// Builds a per-node hint call whose method name carries the node id. With methodName
        /// "AddFalseHint" and nodeId 7, the call is to AddFalseHint_7, passing the node ids, the
        /// rebased line and the column.
        /// </summary>
        [CanBeNull]
        private InvocationExpressionSyntax AddHintCall(int nodeId, int l, int c, FileLinePositionSpan location,
            string methodName)
        {
            if (DonTRewRite(location))
            {
                return null;
            }
            // Only the line is rebased; the column c goes out unchanged.
            l -= myStartMethodInNewClassSyntaxTree;
            var currentNodes = myCurrentNodes.ToList();
            currentNodes.Add(nodeId);
            return SyntaxFactory.InvocationExpression(SyntaxFactory.MemberAccessExpression(
                    SyntaxKind.SimpleMemberAccessExpression,
                    SyntaxFactory.IdentifierName("___GeneratedEvaluationAssembly___Tracker"),
                    SyntaxFactory.Token(SyntaxKind.DotToken),
                    SyntaxFactory.IdentifierName($"{methodName}_{nodeId}")))
                .WithArgumentList(SyntaxFactory.ArgumentList(SyntaxFactory.SeparatedList<ArgumentSyntax>(
                    new SyntaxNodeOrToken[]
                    {
                        SyntaxFactory.Argument(CreateArray(currentNodes.ToArray())),
                        SyntaxFactory.Token(SyntaxKind.CommaToken),
                        SyntaxFactory.Argument(SyntaxFactory.LiteralExpression(SyntaxKind.NumericLiteralExpression,
                            SyntaxFactory.Literal(l))),
                        SyntaxFactory.Token(SyntaxKind.CommaToken),
                        SyntaxFactory.Argument(SyntaxFactory.LiteralExpression(SyntaxKind.NumericLiteralExpression,
                            SyntaxFactory.Literal(c)))
                    })));
        }

        /// <summary>
        /// Statement form of the array gray-out: the call is wrapped in an
        /// ExpressionStatementSyntax so it can stand on its own in a block, and it has no
        /// expression argument.
        /// </summary>
        [CanBeNull]
        private ExpressionStatementSyntax Gray(int nodeId, int[] sl, int[] el, int[] sc, int[] ec,
            FileLinePositionSpan positionSpan)
        {
            if (DonTRewRite(positionSpan))
            {
                return null;
            }
            sl = sl.Select(x => x - myStartMethodInNewClassSyntaxTree).ToArray();
            el = el.Select(x => x - myStartMethodInNewClassSyntaxTree).ToArray();
            var currentNodes = myCurrentNodes.ToList();
            currentNodes.Add(nodeId);
            // Emits GrayOut(nodes, sl, sc, el, ec), with line arrays already rebased and columns
            // as given.
            return SyntaxFactory.ExpressionStatement(SyntaxFactory.InvocationExpression(SyntaxFactory.MemberAccessExpression(
                    SyntaxKind.SimpleMemberAccessExpression,
                    SyntaxFactory.IdentifierName("___GeneratedEvaluationAssembly___Tracker"),
                    SyntaxFactory.Token(SyntaxKind.DotToken), SyntaxFactory.IdentifierName("GrayOut")))
                .WithArgumentList(SyntaxFactory.ArgumentList(SyntaxFactory.SeparatedList<ArgumentSyntax>(new SyntaxNodeOrToken[]
                {
                    SyntaxFactory.Argument(CreateArray(currentNodes.ToArray())),
                    SyntaxFactory.Token(SyntaxKind.CommaToken),
                    SyntaxFactory.Argument(CreateArray(sl)),
                    SyntaxFactory.Token(SyntaxKind.CommaToken),
                    SyntaxFactory.Argument(CreateArray(sc)),
                    SyntaxFactory.Token(SyntaxKind.CommaToken),
                    SyntaxFactory.Argument(CreateArray(el)),
                    SyntaxFactory.Token(SyntaxKind.CommaToken),
                    SyntaxFactory.Argument(CreateArray(ec))
                }))));
        }

        /// <summary>
        /// Builds the node-id list itself and passes it, with loopId, to the Wrap overload that
        /// takes an id array. A nodeId of -1 means no own node: with myCurrentNodes [1, 2], nodeId
        /// 5 and loopId 9 the ids are [1, 2, 5, 9], but with nodeId -1 they are [1, 2, 9].
        /// </summary>
        [CanBeNull]
        private InvocationExpressionSyntax GrayRestOfLoop(int nodeId, int loopId, int sl, int el, int sc, int ec, FileLinePositionSpan positionSpan)
        {
            var nodeIds = (nodeId == -1 ? myCurrentNodes.Concat(loopId) : myCurrentNodes.Concat(nodeId).Concat(loopId)).ToArray();
            return Wrap(nodeIds, loopId, sl, el, sc, ec, "GrayOutRestOfLoop", positionSpan);
        }

        /// <summary>
        /// Scalar gray-out with no expression; the optional expression parameter of Wrap stays
        /// null, so only the five positional arguments are emitted.
        /// </summary>
        [CanBeNull]
        private InvocationExpressionSyntax Gray(int nodeId, int sl, int el, int sc, int ec, FileLinePositionSpan positionSpan)
        {
            return Wrap(nodeId, sl, el, sc, ec, "GrayOut", positionSpan);
        }

        /// <summary>
        /// Passes null as the expression, so the generated call carries positions only.
        /// </summary>
        [CanBeNull]
        private InvocationExpressionSyntax ThrowSwitchExpressionException(int nodeId, int[] sl, int[] el, int[] sc, int[] ec,
            FileLinePositionSpan positionSpan)
        {
            return Wrap(nodeId, null, sl, el, sc, ec, "ThrowSwitchExpressionException", positionSpan);
        }
        
        /// <summary>
        /// Wraps each scalar in a one-element array so the generated call has the same
        /// array-argument shape as the array overload.
        /// </summary>
        [CanBeNull]
        private InvocationExpressionSyntax ThrowSwitchExpressionException(int nodeId, int sl, int el, int sc, int ec,
            FileLinePositionSpan positionSpan)
        {
            return Wrap(nodeId, null, new[] { sl }, new[] { el }, new[] { sc }, new[] { ec }, "ThrowSwitchExpressionException", positionSpan);
        }

        /// <summary>
        /// Gray-out that also carries an expression as a sixth argument, run through
        /// TryClearAnnotate and AnnotateIfNeeded like the scalar Wrap.
        /// </summary>
        [CanBeNull]
        private InvocationExpressionSyntax Gray(int nodeId, int[] sl, int[] el, int[] sc, int[] ec,
            ExpressionSyntax expressionSyntax, FileLinePositionSpan? span = default)
        {
            // When span is omitted, the location comes from expressionSyntax, so expressionSyntax
            // must be non-null in that case. It is also always added as the final argument.
            if (DonTRewRite(span ?? expressionSyntax.GetLocation().GetLineSpan()))
            {
                return null;
            }
            // Rebases line arrays only; sc and ec are emitted as given.
            sl = sl.Select(x => x - myStartMethodInNewClassSyntaxTree).ToArray();
            el = el.Select(x => x - myStartMethodInNewClassSyntaxTree).ToArray();
            var currentNodes = myCurrentNodes.ToList();
            currentNodes.Add(nodeId);
            var annotate = false;
            var invocationExpressionSyntax = SyntaxFactory.InvocationExpression(SyntaxFactory.MemberAccessExpression(
                    SyntaxKind.SimpleMemberAccessExpression,
                    SyntaxFactory.IdentifierName("___GeneratedEvaluationAssembly___Tracker"),
                    SyntaxFactory.Token(SyntaxKind.DotToken), SyntaxFactory.IdentifierName("GrayOut")))
                .WithArgumentList(SyntaxFactory.ArgumentList(SyntaxFactory.SeparatedList<ArgumentSyntax>(
                    new SyntaxNodeOrToken[]
                    {
                        SyntaxFactory.Argument(CreateArray(currentNodes.ToArray())),
                        SyntaxFactory.Token(SyntaxKind.CommaToken),
                        SyntaxFactory.Argument(CreateArray(sl)),
                        SyntaxFactory.Token(SyntaxKind.CommaToken),
                        SyntaxFactory.Argument(CreateArray(sc)),
                        SyntaxFactory.Token(SyntaxKind.CommaToken),
                        SyntaxFactory.Argument(CreateArray(el)),
                        SyntaxFactory.Token(SyntaxKind.CommaToken),
                        SyntaxFactory.Argument(CreateArray(ec)),
                        SyntaxFactory.Token(SyntaxKind.CommaToken),
                        SyntaxFactory.Argument(TryClearAnnotate(expressionSyntax, out annotate))
                    })));
            return AnnotateIfNeeded(invocationExpressionSyntax, annotate);
        }
        
    }
}
