/*
 * Finds a rewrite for a debugger expression by asking the language-specific
 * IExpressionPreprocessor services of each primary or dominant PSI file at the range. The first
 * file that yields a result wins, and null means no rewrite.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.ExpressionPreprocessing
{
  [SolutionComponent]
  public class ExpressionPreprocessorManager : IExpressionPreprocessorManager
  {
    private readonly ILanguageManager myLanguageManager;

    public ExpressionPreprocessorManager(ILanguageManager languageManager)
    {
      myLanguageManager = languageManager;
    }

    public string PreprocessExpression(string expression, IPsiSourceFile psiSourceFile, DocumentRange range)
    {
      foreach (var file in psiSourceFile.GetPsiServices().Files.GetPsiFiles<KnownLanguage>(psiSourceFile, range, PsiLanguageCategories.Primary | PsiLanguageCategories.Dominant))
      {
        // Lets a pending interruption stop the search between files and between preprocessors.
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
      // When several preprocessors answer for one file, the longest text is chosen.
      return myLanguageManager
        .TryGetCachedServices<IExpressionPreprocessor>(file.Language)
        .SelectNotNull(p =>
        {
          Interruption.Current.CheckAndThrow();
          return p.PreprocessExpression(expression, file, range);
        })
        .OrderByDescending(expr => expr.Length)
        .FirstNotNull();
    }
  }
}
