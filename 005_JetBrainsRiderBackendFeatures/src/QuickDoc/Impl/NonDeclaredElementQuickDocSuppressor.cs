/*
 * Decides whether hover documentation should be hidden for the caret position. It reads the source
 * file, the editor context and the declared elements from the data context. It suppresses hover
 * docs only when no language of the file opts out through `IShouldNotSuppressUndeclaredElements`
 * and no declared element is under the caret.
 */
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Impl
{
  [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class NonDeclaredElementQuickDocSuppressor : QuickDocSuppressorBase
  {
    public override bool ShouldSuppressHoverDocs(IDataContext context)
    {
      // An empty context, a missing source file or a missing editor context all mean "do not
      // suppress".
      if (context.IsEmpty)
        return false;

      var psiSourceFile = context.GetData(PsiDataConstants.SOURCE_FILE);
      if (psiSourceFile == null)
        return false;

      var documentContext = context.GetData(DocumentModel.DataContext.DocumentModelDataConstants.EDITOR_CONTEXT);
      if (documentContext == null)
        return false;

      // A file can have several PSI trees, one per language. Every one is checked for an opt-out
      // service.
      var psiFiles = psiSourceFile.GetPsiFiles<KnownLanguage>();

      var declaredElements = context.GetData(PsiDataConstants.DECLARED_ELEMENTS);
      // Suppression needs two things: no PSI file whose language service reports true at the caret
      // offset, and a null or empty declared-element collection. A language without the service
      // never prevents suppression.
      return !psiFiles.Any(it =>
        {
          var knownLanguage = it.GetKnownLanguage();
          var shouldNotSuppressUndeclaredElements = LanguageManager.Instance.TryGetService<IShouldNotSuppressUndeclaredElements>(knownLanguage);
          return shouldNotSuppressUndeclaredElements != null &&
                 shouldNotSuppressUndeclaredElements.Check(it, documentContext.CaretOffset.Offset);
        })
        && (declaredElements == null || declaredElements.IsEmpty());
    }
  }
}
