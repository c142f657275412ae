// Stand-in for the vendor platform's members of a range of a document with its syntax trees: the
// main document's range, its trees in one language and the settings of its file.
using System;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.DataContext
{
  public static class PsiDocumentRangeViewEx
  {
    extension(IPsiDocumentRangeView view)
    {
      /// <summary>The range in the main document (the stand-in views no injected documents).</summary>
      public DocumentRange DocumentRangeFromMainDocument => view.DocumentRange;
    }

    /// <summary>The tokens at the range in the document's trees of the language.</summary>
    public static PsiDocumentRangeLanguageView View<TLanguage>(this IPsiDocumentRangeView view) where TLanguage : PsiLanguageType
    {
      var range = view.DocumentRange;
      var solution = range.Document.TryGetSolution();
      var sourceFile = solution == null ? null : range.Document.GetPsiSourceFile(solution);
      var files = sourceFile == null ? Enumerable.Empty<JetBrains.MelbeTra.Psi.Tree.IFile>() : sourceFile.GetPsiFiles<TLanguage>();
      return new PsiDocumentRangeLanguageView(files.Select(file => new PsiTokensAtRange(
        PsiTokensAtOffset.Find(file, range.TextRange.StartOffset), PsiTokensAtOffset.Find(file, range.TextRange.EndOffset))).ToList());
    }

    /// <summary>A setting's value for the document's file (the solution's settings).</summary>
    public static TValue GetSettingValue<TKey, TValue>(this IPsiDocumentRangeView view, Expression<Func<TKey, TValue>> entry) =>
      view.DocumentRange.Document.TryGetSolution().GetSettingsStore().GetValue(entry);
  }
}
