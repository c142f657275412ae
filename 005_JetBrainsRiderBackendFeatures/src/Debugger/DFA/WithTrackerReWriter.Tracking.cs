using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace JetBrains.Rider.Backend.Features.Debugger.DFA
{
  public partial class WithTrackerReWriter : CSharpSyntaxRewriter
  {
    private SyntaxNode myRoot;

    public override SyntaxNode VisitCompilationUnit(CompilationUnitSyntax node)
    {
      myRoot = node;
      return base.VisitCompilationUnit(node);
    }

    /// <summary>
    /// A node that ends above the line where the analysed method starts holds nothing to track: it is
    /// found again in the tree by its span and given back as it is.
    /// </summary>
    private bool DontTrackNode(FileLinePositionSpan span, out SyntaxNode nodeToReturn)
    {
      nodeToReturn = null;
      if (myRoot == null || span.EndLinePosition.Line >= myStartMethodInNewClassSyntaxTree)
        return false;
      var textSpan = myRoot.SyntaxTree.GetText().Lines.GetTextSpan(span.Span);
      nodeToReturn = myRoot.FindNode(textSpan, getInnermostNodeForTie: false);
      return true;
    }

    /// <summary>
    /// A switch section's statements are not a block: a continue among them gets the statement that
    /// greys the rest of the loop put before it, as a block's continue does.
    /// </summary>
    private bool TryHandleContinueCall(int nodeId, SwitchSectionSyntax rewritten, SwitchSectionSyntax original,
      out SwitchSectionSyntax result)
    {
      result = rewritten;
      var statements = new SyntaxList<StatementSyntax>();
      var handled = false;
      for (var i = 0; i < rewritten.Statements.Count; i++)
      {
        if (HandleContinueBreakInLoopIfNeeded(nodeId, rewritten.Statements[i], original.Statements[i], out var grayStatement))
        {
          statements = statements.Add(grayStatement);
          handled = true;
        }

        statements = statements.Add(rewritten.Statements[i]);
      }

      if (handled)
        result = rewritten.WithStatements(statements);
      return handled;
    }

    /// <summary>
    /// An if whose body is a lone continue or break, not a block: the body becomes a block that greys
    /// the rest of the loop and then leaves it.
    /// </summary>
    private bool TryHandleContinueAndBreakStatementIfNotBlockBody(IfStatementSyntax rewritten, IfStatementSyntax original,
      int nodeId, out IfStatementSyntax result)
    {
      result = rewritten;
      if (!HandleContinueBreakInLoopIfNeeded(nodeId, rewritten.Statement, original.Statement, out var grayStatement))
        return false;

      result = rewritten.WithStatement(SyntaxFactory.Block(grayStatement, rewritten.Statement));
      return true;
    }
  }
}
