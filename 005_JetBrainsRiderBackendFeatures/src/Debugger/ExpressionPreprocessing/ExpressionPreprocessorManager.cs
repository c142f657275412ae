/*
 * Asks language-specific preprocessors to rewrite a debugger expression for each PSI file of the
 * source file over the range. Files are tried in order, and the first non-null result wins. Within
 * one file, the longest non-null result from that language's preprocessors is chosen. Interruption
 * checks between steps let a cancelled request stop early.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Interruption;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.ExpressionPreprocessing
{
  [ProjectModel.SolutionComponent]
  public class ExpressionPreprocessorManager : IExpressionPreprocessorManager
  {
    public ExpressionPreprocessorManager(ILanguageManager languageManager) =>
      myLanguageManager = languageManager;

    public string PreprocessExpression(string expression, IPsiSourceFile psiSourceFile, DocumentRange range)
    {
      foreach (var file in psiSourceFile.GetPsiServices().Files.GetPsiFiles<KnownLanguage>(psiSourceFile, range))
      {
        Interruption.Current.CheckAndThrow();
        var result = PreprocessExpression(expression, file, range);
        if (result != null)
          return result;
      }

      return null;
    }

    [CanBeNull]
    private string PreprocessExpression(string expression, IFile file, DocumentRange range)
    {
      var preprocessors = myLanguageManager.TryGetCachedServices<IExpressionPreprocessor>(file.Language);
      var preprocessResults = preprocessors.SelectNotNull(p =>
      {
        Interruption.Current.CheckAndThrow();
        return p.PreprocessExpression(expression, file, range);
      });
      // With results 'a' and 'abc', 'abc' is returned; when every preprocessor returns null, the
      // result is null.
      return preprocessResults.OrderByDescending(expr => expr.Length).FirstNotNull();
    }

    private readonly ILanguageManager myLanguageManager;
  }
}
