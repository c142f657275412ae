/*
 * Repairs a C# local declaration typed as a debugger expression by adding the missing semicolon.
 * Only a single declaration that exactly covers the given range, and whose statement ends in a
 * parse error, is changed; any other case returns null.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.ExpressionPreprocessing
{
  [Language(typeof(CSharpLanguage), Instantiation.DemandAnyThreadSafe)]
  public class CSharpExpressionPreprocessor : IExpressionPreprocessor
  {
    public string PreprocessExpression(string expresion, IFile file, DocumentRange documentRange)
    {
      if (!(file is ICSharpFile cSharpFile))
        return null;
      var solution = cSharpFile.GetSolution();

      // The same range serves both to locate the declaration and to compare its bounds.
      return TryFixNewVariableDeclaration(solution, documentRange, documentRange);
    }

    [CanBeNull]
    private static string TryFixNewVariableDeclaration(ISolution solution, DocumentRange documentRange, DocumentRange range)
    {
      var elements = TextControlToPsi.GetElements<IMultipleLocalVariableDeclaration>(solution, documentRange.StartOffset).ToArray();
      if (!elements.IsSingle())
        return null;

      var declaration = elements.Single();
      if (declaration.GetTreeStartOffset().Offset != range.StartOffset.Offset || declaration.GetDocumentEndOffset().Offset != range.EndOffset.Offset)
        return null;

      var declarationStatement = declaration.Parent;
      // An error element last in the statement marks it as unterminated, e.g. "int x = 5" becomes
      // "int x = 5;".
      if ((!(declarationStatement is IDeclarationStatement)) || !(declarationStatement.LastChild is IErrorElement))
        return null;

      return declaration.GetText() + ";";
    }
  }
}
