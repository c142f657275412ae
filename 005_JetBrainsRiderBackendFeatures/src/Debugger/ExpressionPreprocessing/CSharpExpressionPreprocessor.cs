/*
 * Turns a debugger expression that is a bare C# local variable declaration into statement text
 * ending in ';'. It finds the declaration at the range start, which must be the only one there.
 * The declaration must span exactly the given range and sit in a declaration statement whose last
 * child is an error element. Any other case, and every non-C# file, gives null.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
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
  [Language(typeof(CSharpLanguage))]
  public class CSharpExpressionPreprocessor : IExpressionPreprocessor
  {
    [CanBeNull]
    public string PreprocessExpression(string expresion, IFile file, DocumentRange documentRange)
    {
      var csharpFile = file as ICSharpFile;
      if (csharpFile == null)
        return null;
      var solution = csharpFile.GetSolution();
      return TryFixNewVariableDeclaration(solution, documentRange, documentRange);
    }

    [CanBeNull]
    private static string TryFixNewVariableDeclaration(ISolution solution,
      DocumentRange documentRange, DocumentRange range)
    {
      var multipleLocalVariableDeclarations = solution.GetElements<IMultipleLocalVariableDeclaration>(documentRange.StartOffset).ToArray();
      // No declaration or several declarations at that offset give null.
      if (!multipleLocalVariableDeclarations.IsSingle())
        return null;

      var multipleLocalVariableDeclaration = multipleLocalVariableDeclarations.Single();
      if (multipleLocalVariableDeclaration.GetTreeStartOffset().Offset != range.StartOffset.Offset ||
          multipleLocalVariableDeclaration.GetDocumentEndOffset().Offset != range.EndOffset.Offset) return null;

      var parent = multipleLocalVariableDeclaration.Parent;
      // For example, a declaration text 'var x = 1' whose statement ends in an error element
      // yields 'var x = 1;'.
      if (parent is IDeclarationStatement && parent.LastChild is IErrorElement)
        return multipleLocalVariableDeclaration.GetText() + ";";

      return null;
    }
  }
}
