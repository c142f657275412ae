// Stand-in for the vendor platform's StatementUtil: the C# statements that a range of a document covers.
using System.Collections.Generic;
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Refactorings.CSharp.ExtractMethod2.Common
{
  public static class StatementUtil
  {
    /// <summary>The outermost statements that lie whole in the range, when they are siblings of one block; else null.</summary>
    public static ITreeRange GetStatementsRange(ISolution solution, DocumentRange range)
    {
      var file = range.Document?.GetPsiSourceFile(solution)?.GetPrimaryPsiFile();
      if (file == null) return null;
      var statements = new List<ITreeNode>();
      file.ProcessDescendants(new RecursiveElementProcessor(node =>
      {
        if (node is ICSharpStatement && range.TextRange.Contains(node.GetDocumentRange().TextRange) &&
            !statements.Any(outer => outer.GetDocumentRange().TextRange.Contains(node.GetDocumentRange().TextRange)))
          statements.Add(node);
      }));
      if (statements.Count == 0 || statements.Any(statement => statement.Parent != statements[0].Parent)) return null;
      return new TreeRange(statements[0], statements[statements.Count - 1]);
    }
  }
}
