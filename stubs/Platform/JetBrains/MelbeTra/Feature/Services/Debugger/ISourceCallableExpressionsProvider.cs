// Stand-in for the vendor platform's ISourceCallableExpressionsProvider: a language's service that
// finds, in a range of a source file (one-based lines and columns, as the debugger gives them), the
// calls that running it makes and the expression that starts at a place.
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public interface ISourceCallableExpressionsProvider
  {
    string GetCallableSource(IProjectFile file, ISolution solution, int startLine, int startCol, int endLine, int endCol, int callIndex, string callableName);
    List<DocumentRangeExpression> GetExpressionList(IProjectFile file, ISolution solution, int startLine, int startCol, int endLine, int endCol);
    DocumentRange GetExpressionRange(IProjectFile file, ISolution solution, int startLine, int startCol);
  }
}
