/*
 * Rewrites C# if statements and whole if / else-if / else chains during a syntax rewrite. Each
 * condition is replaced by expressions from helper calls that receive the condition's span and the
 * line and column ranges of the branches it rules out. Only the outermost if of a chain changes
 * conditions. Inner else-if links visited through base.VisitIfStatement come back with rewritten
 * children only, and the outer call walks the chain, gathers branch spans, rewrites each link and
 * stitches the links back together. One node id from myNodeId is pushed on myCurrentNodes while
 * children are visited and is shared by every helper call for the chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Diagnostics;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

namespace JetBrains.Rider.Backend.Features.Debugger.DFA
{
  public partial class WithTrackerReWriter : CSharpSyntaxRewriter
  {
    public override SyntaxNode VisitIfStatement(IfStatementSyntax node)
    {
      // When DonTRewRite rejects the location from GetLasIfChainBlockLocation, only the children
      // are visited, and no node id is taken or pushed.
      if (DonTRewRite(GetLasIfChainBlockLocation(node)))
        return base.VisitIfStatement(node);

      bool isElse = node.Parent is ElseClauseSyntax;
      // The id stays on myCurrentNodes only while the children are visited, so statements nested
      // in any branch are rewritten with this id on the stack.
      int nodeId = myNodeId++;
      myCurrentNodes.Push(nodeId);
      // Compared after the visit: false before and true after means myNodeOrTokenFound was set
      // somewhere inside this chain during this visit.
      bool prevoiusID = myNodeOrTokenFound;
      IfStatementSyntax ifStat =
        (IfStatementSyntax)base.VisitIfStatement(node) ?? throw new NullReferenceException();
      myCurrentNodes.Pop();

      // An else-if link keeps its condition here; the outermost if reprocesses this visited link
      // while walking its chain below.
      if (isElse)
      {
        return ifStat;
      }

      // A lone if has one range to pass on, its own body, plus the condition's span.
      if (ifStat.Else is null)
      {
        ifStat = AddHintForIfStatement(nodeId, node, ifStat);


        LinePosition statementStart = node.Statement
                                          .GetLocation()
                                          .GetLineSpan()
                                          .StartLinePosition;
        LinePosition statementEnd = node.Statement
                                        .GetLocation()
                                        .GetLineSpan()
                                        .EndLinePosition;

        // When GrayOutIfFalse returns null, the visited condition is kept unchanged.
        ExpressionSyntax condition =
          GrayOutIfFalse(nodeId, ifStat.Condition,
                         startLine: statementStart.Line, endLine: statementEnd.Line,
                         startColumn: statementStart.Character, endColumn: statementEnd.Character,
                         node.Condition.GetLocation().GetLineSpan()) ?? ifStat.Condition;

        // Prefixing after the gray-out wrap keeps the PrefixWithStartWalkingNode part outermost.
        condition = PrefixWithStartWalkingNode(nodeId, condition);

        ifStat = ifStat.WithCondition(condition);

        if (TryHandleContinueAndBreakStatementIfNotBlockBody(ifStat, node, nodeId, out var ifStatWithContinue))
        {
          ifStat = ifStatWithContinue;
        }

        return ifStat;
      }

      // ifChain pairs each rewritten link with its original. elseChainClause holds, for each link
      // after the first, the span from the preceding else keyword to the end of that link's body.
      // For "if (a) A; else if (b) B; else C;" the loop records links a and b and one clause "else
      // if (b) B"; the final "else C" is added further down.
      List<(IfStatementSyntax Rewritten, IfStatementSyntax Original)> ifChain =
        new List<(IfStatementSyntax Rewritten, IfStatementSyntax Original)>();
      List<(int StartLine, int EndLine, int StartColumn, int EndColumn)> elseChainClause =
        new List<(int StartLine, int EndLine, int StartColumn, int EndColumn)>();

      IfStatementSyntax currentRewrittenIfElse = ifStat;
      IfStatementSyntax currentOriginalIfElse = node;
      while (currentRewrittenIfElse is not null)
      {
        ifChain.Add((currentRewrittenIfElse, currentOriginalIfElse));
        var next = currentOriginalIfElse;
        // The rewritten and original chains advance in lockstep; the walk stops once the rewritten
        // else is absent or is not an if.
        currentRewrittenIfElse = currentRewrittenIfElse.Else?.Statement as IfStatementSyntax;
        currentOriginalIfElse = currentOriginalIfElse.NotNull("currentOriginalIfElse").Else?.Statement as IfStatementSyntax;

        if (currentOriginalIfElse is not null)
        {
          // The span starts at the previous link's else keyword, so the clause covers "else if
          // (...) body" rather than only the if.
          var elseClauseLocation = (next?.Else?.GetLocation() ??
                                    currentOriginalIfElse.IfKeyword.GetLocation());
          int startLine = elseClauseLocation.GetLineSpan().StartLinePosition.Line;
          int startColumn = elseClauseLocation.GetLineSpan().StartLinePosition.Character;
          int endLine = currentOriginalIfElse.Statement.GetLocation()
                                             .GetLineSpan()
                                             .EndLinePosition.Line;
          int endColumn = currentOriginalIfElse.Statement.GetLocation()
                                               .GetLineSpan()
                                               .EndLinePosition.Character;

          elseChainClause.Add((startLine, endLine, startColumn, endColumn));
        }
      }

      // When the point was found during this visit, the first link whose original body contains
      // myOriginalPointLocation and has an else wins. Everything from that else keyword to the end
      // of the whole chain is grayed statically, and the chain is returned without condition
      // rewriting. Links with no else are skipped, and with no match the normal path below runs.
      if (!prevoiusID && myNodeOrTokenFound)
      {
        for (int i = 0; i < ifChain.Count; i++)
        {
          var ifElment = ifChain[i];
          if (IsLocationWithin(ifElment.Original.Statement, myOriginalPointLocation))
          {
            var elseStatement = ifElment.Original.Else;
            if (elseStatement is not null)
            {
              LinePosition elseStart = elseStatement.ElseKeyword.GetLocation().GetLineSpan().StartLinePosition;
              LinePosition elseEnd = ifChain.Last().Original.GetLocation()
                                            .GetLineSpan()
                                            .EndLinePosition;
              AddStaticGraying(elseStart, elseEnd);
              return ifStat;
            }
          }
        }
      }

      var lastIf = ifChain.Last();
      // One body per link; with a final else its body is appended, giving A, B, C for the example
      // chain.
      List<(StatementSyntax, StatementSyntax)> ifInnerStatements = ifChain
       .Select<(IfStatementSyntax Rewritten, IfStatementSyntax Original), (StatementSyntax,
          StatementSyntax)>(x => (x.Rewritten.Statement, x.Original.Statement)).ToList();
      if (lastIf.Rewritten.Else is not null)
      {
        ifInnerStatements.Add((lastIf.Rewritten.Else.NotNull("lastIf.Rewritten.Else").Statement,
                               lastIf.Original.Else.NotNull("lastIf.Original.Else").Statement));
        var elseStatement = lastIf.Original.Else.ElseKeyword.GetLocation().GetLineSpan();
        // After this, elseChainClause[k] is the clause that follows link k, with its else keyword
        // included, while ifInnerStatements[k] is link k's body alone.
        elseChainClause.Add((elseStatement.StartLinePosition.Line,
                             lastIf.Original.Else.Statement.GetLocation()
                                   .GetLineSpan()
                                   .EndLinePosition.Line, elseStatement.StartLinePosition.Character,
                             lastIf.Original.Else.Statement.GetLocation().GetLineSpan().EndLinePosition
                                   .Character));
      }


      List<IfStatementSyntax> rewrittenRewrittenIfElseIfElse = new List<IfStatementSyntax>();
      for (int i = 0; i < ifChain.Count; i++)
      {
        var element = ifChain[i];

        IfStatementSyntax ifElements = element.Item1;
        var ifElementsOriginal = element.Item2;
        ifElements = AddHintForIfStatement(nodeId, ifElementsOriginal, ifElements);

        // For link i the ranges are the bodies of earlier links followed by every else clause
        // after link i. In the example, i = 0 gets the clauses "else if (b) B" and "else C". i = 1
        // gets body A and "else C".
        var evt = ifInnerStatements.Take(i).ToList();
        // These arrays are built in parallel from the same list, so index j of each one describes
        // the same range.
        int[] submittedEndLinesIfFalse = evt
                           .Select(x => x.Item2.GetLocation()
                                         .GetLineSpan()
                                         .StartLinePosition.Line)
                           .Concat(elseChainClause.Skip(i).Select(x => x.StartLine)).ToArray();
        int[] startColumnsIfFalse = evt
                                   .Select(x => x.Item2.GetLocation()
                                                 .GetLineSpan()
                                                 .StartLinePosition.Character)
                                   .Concat(elseChainClause.Skip(i).Select(x => x.StartColumn)).ToArray();
        int[] startLinesIfTrue = evt
                                .Select(x => x.Item2.GetLocation()
                                              .GetLineSpan()
                                              .EndLinePosition.Line)
                                .Concat(elseChainClause.Skip(i).Select(x => x.EndLine)).ToArray();
        int[] endColumnIfTrue = evt
                               .Select(x => x.Item2.GetLocation()
                                             .GetLineSpan()
                                             .EndLinePosition.Character)
                               .Concat(elseChainClause.Skip(i).Select(x => x.EndColumn)).ToArray();

        // The four arrays go in the same order as the GrayOutIfFalse call for a lone if: start
        // lines, end lines, start columns, end columns. A null result keeps the current condition.
        ParenthesizedExpressionSyntax? excludeCondition = GrayOutIfTrue(nodeId, ifElements.Condition,
                                                           submittedEndLinesIfFalse,
                                                           startLinesIfTrue, startColumnsIfFalse,
                                                           endColumnIfTrue,
                                                           ifElementsOriginal.Condition.GetLocation()
                                                                             .GetLineSpan());
        if (excludeCondition is not null)
        {
          ifElements = ifElements.WithCondition(excludeCondition);
        }


        // Only the last link gets a second wrap, by GrayOutIfFalse, around the condition already
        // produced by GrayOutIfTrue.
        if (i == ifChain.Count - 1)
        {
          if (ifElements.Else is not null)
          {
            (StatementSyntax, StatementSyntax)[] ifInnerStatementsNoLast =
              ifInnerStatements.Take(ifInnerStatements.Count - 1).ToArray();
            int[] linesToSubmitIfFalse = ifInnerStatementsNoLast.Select(x => x.Item2.GetLocation()
                                                                                  .GetLineSpan()
                                                                                  .StartLinePosition.Line)
                                                                .ToArray();
            int[] linesToSubmitsColumnIfFalse = ifInnerStatementsNoLast.Select(x => x.Item2.GetLocation()
                                                                                         .GetLineSpan()
                                                                                         .StartLinePosition.Character)
                                                                       .ToArray();

            int[] linesToSubmitIfTrue = ifInnerStatementsNoLast.Select(x => x.Item2.GetLocation()
                                                                              .GetLineSpan()
                                                                              .EndLinePosition.Line)
                                                               .ToArray();
            int[] linesToSubmitsColumn = ifInnerStatementsNoLast.Select(x => x.Item2.GetLocation()
                                                                          .GetLineSpan()
                                                                          .EndLinePosition.Character)
                                                                .ToArray();

            var excludeElseIf = GrayOutIfFalse(nodeId, ifElements.Condition,
                                               linesToSubmitIfFalse, linesToSubmitIfTrue,
                                               linesToSubmitsColumnIfFalse, linesToSubmitsColumn,
                                               ifElementsOriginal.Condition.GetLocation()
                                                                 .GetLineSpan());
            if (excludeElseIf is not null)
            {
              ifElements = ifElements.WithCondition(excludeElseIf);
            }
          }
          else
          {
            // Without a final else, every link body is used, including this link's own.
            int[] linesToSubmitIfFalse = ifInnerStatements
                                        .Select(x => x.Item2.GetLocation().GetLineSpan().StartLinePosition
                                                      .Line)
                                        .ToArray();
            int[] linesToSubmitsColumnIfFalse = ifInnerStatements
                                               .Select(x => x.Item2.GetLocation().GetLineSpan()
                                                           .StartLinePosition.Character)
                                               .ToArray();

            int[] linesToSubmitIfTrue = ifInnerStatements
                                       .Select(x => x.Item2.GetLocation().GetLineSpan().EndLinePosition.Line)
                                       .ToArray();
            int[] linesToSubmitsColumn = ifInnerStatements
                                        .Select(x => x.Item2.GetLocation().GetLineSpan().EndLinePosition
                                                      .Character).ToArray();

            var excludeElseIf = GrayOutIfFalse(nodeId, ifElements.Condition,
                                               linesToSubmitIfFalse, linesToSubmitIfTrue,
                                               linesToSubmitsColumnIfFalse, linesToSubmitsColumn,
                                               ifElementsOriginal.Condition.GetLocation()
                                                                 .GetLineSpan());
            if (excludeElseIf is not null)
            {
              ifElements = ifElements.WithCondition(excludeElseIf);
            }
          }
        }


        // The original link goes along with the rewritten one, so source positions are still
        // available for continue and break handling.
        if (TryHandleContinueAndBreakStatementIfNotBlockBody(ifElements, ifElementsOriginal, nodeId,
                                                             out IfStatementSyntax ifExpressionWithWalker))
        {
          ifElements = ifExpressionWithWalker;
        }

        rewrittenRewrittenIfElseIfElse.Add(ifElements);
      }

      // The chain is rebuilt from its last link upward: the last rewritten link seeds the result,
      // and each earlier link, taken in reverse, gets it as its else clause.
      IfStatementSyntax previousIf = rewrittenRewrittenIfElseIfElse.Last();
      foreach (var current in JetBrains.Util.CollectionUtil.Reverse(rewrittenRewrittenIfElseIfElse).Skip(1))
      {
        // The new else keyword has empty leading whitespace and one trailing space, so the
        // original trivia around each else is dropped.
        previousIf = current.WithElse(
          SyntaxFactory.ElseClause(previousIf)
                       .WithElseKeyword(
                          SyntaxFactory.Token(SyntaxFactory.TriviaList(SyntaxFactory.Whitespace("")),
                                              SyntaxKind.ElseKeyword,
                                              SyntaxFactory.TriviaList(SyntaxFactory.Space))));
      }

      // Only the outermost condition gets the walking-node prefix, using the same id as every link
      // in the chain.
      var ifExpression = PrefixWithStartWalkingNode(nodeId, previousIf.Condition);
      return previousIf.WithCondition(ifExpression);
    }
  }
}
